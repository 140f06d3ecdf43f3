// Stand-in for UnityEngine's rendering types (renderers, meshes, materials, camera, particles):
// they hold values only, nothing is drawn (see README.md).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		internal readonly int width, height, depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width; this.height = height; this.depth = depth;
		}
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Texture mainTexture { get; set; }

		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Mesh : Object
	{
		public Mesh() { }

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
		}

		public void RecalculateBounds() { }
	}

	public abstract class Renderer : Component
	{
		Material m_material;
		[System.NonSerialized] bool m_ownMaterial;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// This renderer's own copy of the shared material, made on first use.
		public Material material
		{
			get
			{
				if (!m_ownMaterial)
				{
					m_material = m_material == null ? new Material() : Instantiate(m_material);
					m_ownMaterial = true;
				}
				return m_material;
			}
			set { m_material = value; m_ownMaterial = true; }
		}

		public Material sharedMaterial
		{
			get { return m_material; }
			set { m_material = value; m_ownMaterial = false; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		[System.NonSerialized] bool m_ownMesh;

		// This filter's own mesh, made (or copied from the shared one) on first use.
		public Mesh mesh
		{
			get
			{
				if (!m_ownMesh)
				{
					m_mesh = m_mesh == null ? new Mesh() : Instantiate(m_mesh);
					m_ownMesh = true;
				}
				return m_mesh;
			}
			set { m_mesh = value; m_ownMesh = true; }
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	// Orthographic only: the view is centred on the camera, orthographicSize high (half), aspect wide.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get; set; } = (float)Screen.width / Screen.height;
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }

		// The camera of the first active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject go = Engine.FindInScene(g => g.tag == "MainCamera" && g.activeInHierarchy);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var local = new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	// No simulation and no art: a blank system is stopped, takes no time, and plays from Play until Stop.
	public class ParticleSystem : Component
	{
		[System.NonSerialized] bool m_playing;

		public bool isPlaying { get { return m_playing; } }
		public bool isStopped { get { return !m_playing; } }
		public float time { get; set; }
		public float duration { get; internal set; }

		public void Play() { m_playing = true; time = 0f; }
		public void Stop() { m_playing = false; }
		public bool IsAlive() { return m_playing; }
	}

	public struct ParticleCollisionEvent
	{
		public Vector3 intersection { get; internal set; }
	}

	// Particles do not collide here: no events.
	public static class ParticlePhysicsExtensions
	{
		public static int GetSafeCollisionEventSize(this ParticleSystem ps) { return 0; }
		public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, ParticleCollisionEvent[] events) { return 0; }
	}
}
