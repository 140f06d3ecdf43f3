// Stand-in for UnityEngine's 2D physics types: bodies, colliders and joints hold their values;
// nothing is simulated and no contact is detected (the host delivers contacts) (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = FreezePositionX | FreezePositionY,
		FreezeAll = FreezePosition | FreezeRotation,
	}

	// Does not move by itself; AddForce changes velocity (mass 1), Move* set the transform.
	public class Rigidbody2D : Component
	{
		const float mass = 1f;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}

		public void MovePosition(Vector2 position) { this.position = position; }
		public void MoveRotation(float angle) { rotation = angle; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		// The world box around the collider: offset and extent through the transform, no depth.
		public Bounds bounds
		{
			get
			{
				Vector2 half = LocalHalfSize();
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue), hi = new Vector3(float.MinValue, float.MinValue);
				for (int i = 0; i < 4; i++)
				{
					var corner = new Vector3(offset.x + (i % 2 == 0 ? -half.x : half.x), offset.y + (i < 2 ? -half.y : half.y), 0f);
					Vector3 w = transform.TransformPoint(corner);
					lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y));
					hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y));
				}
				var center = new Vector3((lo.x + hi.x) / 2f, (lo.y + hi.y) / 2f, transform.position.z);
				return new Bounds(center, new Vector3(hi.x - lo.x, hi.y - lo.y, 0f));
			}
		}

		internal abstract Vector2 LocalHalfSize();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override Vector2 LocalHalfSize() { return size / 2f; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		// A circle stays round under a uniform scale: the larger scale axis sets the radius.
		internal override Vector2 LocalHalfSize()
		{
			Vector3 s = transform.lossyScale;
			float ax = Math.Abs(s.x), ay = Math.Abs(s.y), m = Math.Max(ax, ay);
			return new Vector2(ax == 0f ? 0f : radius * m / ax, ay == 0f ? 0f : radius * m / ay);
		}
	}

	// What the other side of a contact sees (delivered by Engine.Touch).
	public class Collision2D
	{
		internal Collision2D(GameObject other, Collider2D otherCollider)
		{
			gameObject = other;
			collider = otherCollider;
		}

		public GameObject gameObject { get; }
		public Collider2D collider { get; }
	}

	public struct RaycastHit2D
	{
		public Vector2 point { get; internal set; }
	}

	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public abstract class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public abstract class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useLimits { get; set; }
		public JointAngleLimits2D limits { get; set; }

		// This body's rotation relative to the connected body (or the world), in -180..180.
		public float jointAngle
		{
			get
			{
				float other = connectedBody != null ? connectedBody.rotation : 0f;
				float a = (transform.eulerAngles.z - other) % 360f;
				return a > 180f ? a - 360f : a <= -180f ? a + 360f : a;
			}
		}
	}

	public class FixedJoint2D : AnchoredJoint2D { }

	public static class Physics2D
	{
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }

		// Nothing is detected: the hit has no collider and its point is the ray's origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { point = origin };
		}
	}

	// A fixed layer table: the engine's built-in layers and the game's, in the project's order.
	public struct LayerMask
	{
		static Dictionary<string, int> s_layers;

		static Dictionary<string, int> Layers()
		{
			if (s_layers != null) return s_layers;
			s_layers = new Dictionary<string, int>
			{
				{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			};
			string[] game = { "walls", "ragdoll", "weapon", "ragdoll_arms", "ragdoll_legs", "bullet", "weaponIgnoreWalls",
				"background", "fatality", "placement_grid", "ignore_collision", "decals", "ignoreRagdoll", "bullet_ignore_ragdoll" };
			for (int i = 0; i < game.Length; i++) s_layers[game[i]] = 8 + i;
			return s_layers;
		}

		public static int NameToLayer(string layerName)
		{
			return layerName != null && Layers().TryGetValue(layerName, out int layer) ? layer : -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
