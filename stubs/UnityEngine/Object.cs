// Stand-in for UnityEngine's Object: name, "fake null", Instantiate (tree clone), deferred Destroy (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		// Set at the end of the frame in which Destroy was called; the object then compares equal to null.
		internal bool m_destroyed;

		public string name
		{
			get { return this is Component c && (object)c.m_gameObject != null ? c.m_gameObject.name : m_name; }
			set
			{
				if (this is Component c && (object)c.m_gameObject != null) c.m_gameObject.name = value;
				else m_name = value ?? "";
			}
		}

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This uses the short type name, where Unity's ToString gives the full one, such as
		/// UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Clone(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Clone(original, null, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return Clone(original, parent, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Clone(original, parent, null, null);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.QueueDestroy(obj);
		}

		// Takes a GameObject or a Component; keeps the root of its object across Single scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			// Unity accepts only a root object here and warns otherwise, whereas this stub marks
			// the root of whatever object it is given.
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		// ---- cloning ----

		static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.m_gameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_name = original.m_name + "(Clone)";
				return (T)copy;
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component src, Component dst)>();
			Engine.BeginBuild();
			GameObject root;
			try
			{
				root = CloneTree(srcRoot, map, pairs);
				foreach (var p in pairs) CopyFields(p.src, p.dst, map);
				root.name = srcRoot.name + "(Clone)";
				Transform t = root.transform;
				if (parent != null) t.SetParentInternal(parent, false);
				if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
				else if (parent == null) { t.position = srcRoot.transform.position; t.rotation = srcRoot.transform.rotation; }
			}
			finally
			{
				Engine.EndBuild();
			}
			Engine.Refresh(root);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var dst = new GameObject();
			dst.name = src.name;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_activeSelf = src.m_activeSelf;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.CopyLocalValues(st);
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = dst.AddComponentInternal(c.GetType());
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in st.m_children)
			{
				GameObject cc = CloneTree(child.m_gameObject, map, pairs);
				cc.transform.SetParentInternal(dt, false);
			}
			return dst;
		}

		// Copies what a scene file would hold: serialized fields of game classes, every field of
		// stand-in classes (except [NonSerialized] bookkeeping), and Behaviour.enabled.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
			for (Type t = src.GetType(); t != null && !Engine.IsBaseType(t); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					Array na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map));
					return nl;
				default:
					return v;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>
	/// These three attributes drop their constructor arguments, while Unity's keep them in public
	/// readonly fields (height, header, and min and max).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
