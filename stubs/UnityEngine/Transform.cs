// Stand-in for UnityEngine's Transform and RectTransform: the hierarchy and its math, no layout (see README.md).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		internal Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
			set { m_localRotation = m_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		internal Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Mul(m_parent.lossyScale, m_localScale); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return m_parent; }
			set { SetParentInternal(value, true); }
		}

		public void SetParent(Transform parent) { SetParentInternal(parent, true); }

		internal void SetParentInternal(Transform newParent, bool worldPositionStays)
		{
			if (newParent == m_parent) return;
			for (Transform t = newParent; t != null; t = t.m_parent)
				if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			m_parent?.m_children.Remove(this);
			m_parent = newParent;
			newParent?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_localScale = newParent == null ? scale : Vector3.Div(scale, newParent.lossyScale);
			}
			Engine.Refresh(m_gameObject);
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		// A child by name or path "a/b" (inactive ones too). The scene is not here, so a missing
		// child is created empty, as a blank placeholder - except under an object being torn down
		// (an OnDestroy that looks for an optional child gets null).
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = t.FindExisting(part);
				if (next == null)
				{
					if (t.m_destroyed || t.m_gameObject.IsDying) return null;
					var go = new GameObject();
					go.name = part;
					go.layer = t.m_gameObject.layer;
					next = go.transform;
					next.SetParentInternal(t, false);
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		internal Transform FindExisting(string n)
		{
			foreach (Transform c in m_children)
				if (c.name == n) return c;
			return null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localPosition + m_localRotation * Vector3.Mul(m_localScale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			return Vector3.Div(Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition), m_localScale);
		}

		public Vector3 TransformVector(Vector3 v)
		{
			Vector3 local = m_localRotation * Vector3.Mul(m_localScale, v);
			return m_parent == null ? local : m_parent.TransformVector(local);
		}

		internal virtual void CopyLocalValues(Transform src)
		{
			m_localPosition = src.m_localPosition;
			m_localRotation = src.m_localRotation;
			m_localScale = src.m_localScale;
		}
	}

	// Every GameObject here carries a RectTransform, so the game's casts of UI transforms hold.
	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		public Rect rect
		{
			get
			{
				// The rect is centred on the origin and sized by sizeDelta alone, as if the pivot
				// were in the middle and the anchors met. Unity's rect also grows with the spread
				// of the anchors and shifts with the pivot.
				Vector2 s = sizeDelta;
				return new Rect(-s.x / 2f, -s.y / 2f, s.x, s.y);
			}
		}

		internal override void CopyLocalValues(Transform src)
		{
			base.CopyLocalValues(src);
			if (src is RectTransform r) sizeDelta = r.sizeDelta;
		}
	}
}
