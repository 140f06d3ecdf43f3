// Stand-in for UnityEngine's GameObject: bookkeeping only, no rendering (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;   // set on a root by DontDestroyOnLoad
		internal bool m_asset;        // set on a root by Engine.MakePrefab
		internal bool m_dying;        // being torn down (its OnDisable/OnDestroy are running)
		readonly Transform m_transform;

		public GameObject()
		{
			name = "New Game Object";
			m_transform = new RectTransform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }

		// False for prefabs (assets are not in the scene).
		public bool activeInHierarchy
		{
			get
			{
				Transform t = m_transform;
				for (; t.m_parent != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return t.m_gameObject.m_activeSelf && !t.m_gameObject.m_asset;
			}
		}

		[Obsolete("use activeSelf / SetActive")]
		public bool active
		{
			get { return m_activeSelf; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}

		// Part of a prefab (marked by Engine.MakePrefab).
		internal bool IsAsset { get { return transform.root.m_gameObject.m_asset; } }

		internal bool IsDying
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (t.m_gameObject.m_dying) return true;
				return false;
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// An existing component of that type; else a blank stand-in one (for stand-in types); else null.
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			Type blank = Engine.PlaceholderType(type);
			if (blank == null || m_destroyed) return null;
			return AddComponent(blank);
		}

		public T GetComponentInChildren<T>() { return (T)(object)FindInChildren(typeof(T)); }

		internal Component FindInChildren(Type type)
		{
			if (!activeInHierarchy && !IsAsset) return null;
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			foreach (Transform child in m_transform.m_children)
			{
				if (!child.m_gameObject.m_activeSelf) continue;
				Component found = child.m_gameObject.FindInChildren(type);
				if (found != null) return found;
			}
			return null;
		}

		internal void CollectInChildren(Type type, List<Component> into)
		{
			if (!m_activeSelf) return;
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in m_transform.m_children)
				child.m_gameObject.CollectInChildren(type, into);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_gameObject.m_components)
					if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		// Host-facing (and the engine's own): adds a component; Awake/OnEnable run at once when
		// the object is active, unless a scene is being built (then when the build ends).
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return m_transform;
			Component c = AddComponentInternal(type);
			Engine.RefreshComponent(c);
			return c;
		}

		internal Component AddComponentInternal(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is Canvas) ((RectTransform)m_transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			if (c is MonoBehaviour mb) Engine.s_behaviours.Add(mb);
			return c;
		}

		// Active scene objects by name, or by path "A/B" ("/A/B" starts at a root); null when none.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			Transform target = null;
			Engine.FindInScene(go =>
			{
				if (go.name != parts[0] || !go.activeInHierarchy || fromRoot && go.transform.m_parent != null) return false;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.FindExisting(parts[i]);
				if (t == null || !t.m_gameObject.activeInHierarchy) return false;
				target = t;
				return true;
			});
			if (target != null) return target.m_gameObject;
			return null;
		}
	}
}
