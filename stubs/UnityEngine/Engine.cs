// Stand-in for the engine's player loop: object registry, messages, frames, scenes, coroutines,
// plus the small host-facing API (RunFrame, scenes, prefabs, input, contacts). No rendering (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("Steamworks")]

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<(Animator animator, string method, double due)> s_animEvents = new List<(Animator, string, double)>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly List<(string name, LoadSceneMode mode)> s_pendingLoads = new List<(string, LoadSceneMode)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_messageCache = new Dictionary<(Type, string), MethodInfo>();
		static int s_building;
		internal static long s_frame;
		internal static double s_time;
		static double s_fixedAccumulator;
		internal static event Action s_onReset;

		// Set by Application.Quit; the host ends its loop.
		public static bool QuitRequested { get; set; }

		// The scene's root objects (not prefabs, not destroyed), in creation order.
		public static IEnumerable<GameObject> Roots
		{
			get
			{
				var roots = new List<GameObject>();
				foreach (GameObject go in s_objects)
					if (go.transform.m_parent == null && !go.m_asset && !go.m_destroyed) roots.Add(go);
				return roots;
			}
		}

		// ---- host-facing ----

		// One frame of dt seconds: scene load, Start, FixedUpdate steps, Update, coroutines,
		// animation events, LateUpdate, end-of-frame coroutines, destroys, input reset.
		public static void RunFrame(float dt = 1f / 60f)
		{
			s_frame++;
			float delta = dt * Time.timeScale;
			Time.deltaTime = delta;
			s_time += delta;

			ApplySceneLoads();
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (IsLive(mb) && !mb.m_started) CallStart(mb);

			s_fixedAccumulator += delta;
			// Unlike Unity, no Time.maximumDeltaTime cap limits the steps, so a long dt runs every
			// fixed step it covers in this one frame.
			while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Dispatch("FixedUpdate", false);
				Time.deltaTime = delta;
			}

			Dispatch("Update", true);
			RunCoroutines(false);
			RunAnimationEvents();
			Dispatch("LateUpdate", false);
			RunCoroutines(true);
			ProcessDestroys();
			Input.EndFrame();
		}

		public static void RegisterScene(string name, Action builder) { s_scenes[name] = builder; }

		// Runs the builder with Awake/OnEnable held back until it returns, as a scene file would.
		public static void Build(Action builder)
		{
			s_building++;
			try { builder(); }
			finally { s_building--; }
			if (s_building == 0)
				foreach (GameObject root in Roots) Refresh(root);
		}

		// Marks a tree as an asset: out of the scene, no messages, not found, kept across loads.
		public static void MakePrefab(GameObject go)
		{
			if (go.transform.m_parent != null) go.transform.SetParentInternal(null, false);
			go.m_asset = true;
			Refresh(go);
		}

		public static void PressKey(KeyCode key) { Input.s_keys.Add(key); }
		public static void SetMousePosition(Vector3 position) { Input.s_mousePosition = position; }
		public static void MouseButton(int button) { Input.s_mouseDown.Add(button); }

		// A physics contact between the colliders of a and b (a blank BoxCollider2D when one has none);
		// with ended, the end of it.
		public static void Touch(GameObject a, GameObject b, bool ended = false)
		{
			if (!a || !b) return;
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			string phase = ended ? "Exit2D" : "Enter2D";
			if (ca.isTrigger || cb.isTrigger)
			{
				SendMessage(a, "OnTrigger" + phase, cb, true);
				SendMessage(b, "OnTrigger" + phase, ca, true);
			}
			else
			{
				SendMessage(a, "OnCollision" + phase, new Collision2D(b, cb), true);
				SendMessage(b, "OnCollision" + phase, new Collision2D(a, ca), true);
			}
		}

		// Drops every object, scene, prefab, coroutine and input; resets time; reseeds Random.
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				foreach (Component c in go.m_components) c.m_destroyed = true;
				go.m_destroyed = true;
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_animEvents.Clear();
			s_scenes.Clear();
			s_pendingLoads.Clear();
			s_building = 0;
			s_frame = 0;
			s_time = 0;
			s_fixedAccumulator = 0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.Clear();
			QuitRequested = false;
			// Random starts from the same fixed seed after every Reset, so runs repeat, whereas
			// Unity seeds it differently at each launch.
			Random.rng = new System.Random(0);
			PlayerPrefs.s_values = null;
			AudioSource.log.Clear();
			s_onReset?.Invoke();
		}

		// ---- registry ----

		internal static void Register(GameObject go) { s_objects.Add(go); }

		// The first scene object, depth-first from the roots, that matches.
		internal static GameObject FindInScene(Predicate<GameObject> match)
		{
			foreach (GameObject root in Roots)
			{
				GameObject found = FindInTree(root, match);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindInTree(GameObject go, Predicate<GameObject> match)
		{
			if (match(go)) return go;
			foreach (Transform child in go.transform.m_children)
			{
				GameObject found = FindInTree(child.m_gameObject, match);
				if (found != null) return found;
			}
			return null;
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_children) Collect(child.m_gameObject, into);
		}

		internal static bool IsBaseType(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
				|| t == typeof(Object) || t == typeof(object);
		}

		static readonly Dictionary<Type, Type> s_blankFor = new Dictionary<Type, Type>
		{
			{ typeof(Collider2D), typeof(BoxCollider2D) },
			{ typeof(Renderer), typeof(SpriteRenderer) },
			{ typeof(Joint2D), typeof(HingeJoint2D) },
			{ typeof(AnchoredJoint2D), typeof(HingeJoint2D) },
			{ typeof(UI.Graphic), typeof(UI.Image) },
			{ typeof(UI.Selectable), typeof(UI.Button) },
		};

		// The stand-in type GetComponent adds as a blank placeholder for T, or null for game types.
		internal static Type PlaceholderType(Type t)
		{
			if (t.Assembly != typeof(Engine).Assembly || !typeof(Component).IsAssignableFrom(t)) return null;
			if (IsBaseType(t) || typeof(MonoBehaviour).IsAssignableFrom(t) || typeof(Transform).IsAssignableFrom(t)) return null;
			if (t.IsAbstract) return s_blankFor.TryGetValue(t, out Type c) ? c : null;
			return t;
		}

		// ---- lifecycle ----

		internal static void BeginBuild() { s_building++; }
		internal static void EndBuild() { s_building--; }

		static bool IsLive(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_awoken && mb.m_enabled && mb.m_gameObject.activeInHierarchy;
		}

		// Sends Awake / OnEnable / OnDisable as the object's active state now requires.
		internal static void Refresh(GameObject go)
		{
			if (s_building > 0 || go == null) return;
			foreach (Component c in go.m_components.ToArray()) RefreshComponent(c);
			foreach (Transform child in go.transform.m_children.ToArray()) Refresh(child.m_gameObject);
		}

		internal static void RefreshComponent(Component c)
		{
			if (s_building > 0 || !(c is MonoBehaviour mb) || mb.m_destroyed) return;
			GameObject go = mb.m_gameObject;
			if (!mb.m_awoken && go.activeInHierarchy)
			{
				mb.m_awoken = true;
				Send(mb, "Awake");
			}
			bool live = IsLive(mb);
			if (live && !mb.m_enableSent)
			{
				mb.m_enableSent = true;
				Send(mb, "OnEnable");
			}
			else if (!live && mb.m_enableSent)
			{
				mb.m_enableSent = false;
				Send(mb, "OnDisable");
			}
			if (!go.activeInHierarchy) StopCoroutines(mb, null);
		}

		static void CallStart(MonoBehaviour mb)
		{
			mb.m_started = true;
			Send(mb, "Start");
		}

		static void Dispatch(string message, bool startFirst)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!IsLive(mb)) continue;
				if (!mb.m_started)
				{
					if (!startFirst) continue;
					CallStart(mb);
					if (!IsLive(mb)) continue;
				}
				Send(mb, message);
			}
		}

		// ---- messages ----

		// Calls a message method (no arguments) declared on the behaviour's class or a base class.
		static void Send(MonoBehaviour mb, string message)
		{
			Type t = mb.GetType();
			if (!s_messageCache.TryGetValue((t, message), out MethodInfo m))
			{
				m = FindMethod(t, message, null, false, false);
				s_messageCache[(t, message)] = m;
			}
			if (m != null) Invoke(mb, m, null);
		}

		// Sends a message to the active, enabled behaviours of an object; with hasArg, passes arg.
		internal static void SendMessage(GameObject go, string message, object arg, bool hasArg)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !IsLive(mb)) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, arg, hasArg, true);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					object a = hasArg ? arg : null;
					if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
					args = new object[] { a };
				}
				Invoke(mb, m, args);
			}
			if (!received && !hasArg)
				Console.Error.WriteLine("SendMessage " + message + " has no receiver on " + go.name + "!");
		}

		// The method on the most derived class that declares it: one taking the argument, else one
		// taking none; with loose, a one-parameter method also takes no argument (it gets the default).
		static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg, bool loose)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && !IsBaseType(t); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) none = m;
					else if (ps.Length == 1)
					{
						Type pt = ps[0].ParameterType;
						if (!hasArg || (arg == null ? !pt.IsValueType : pt.IsInstanceOfType(arg))) one = m;
					}
				}
				if (hasArg && one != null) return one;
				if (none != null) return none;
				if (one != null && loose) return one;
			}
			return null;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				// Here any message that returns an IEnumerator becomes a coroutine, Awake and
				// Update included, whereas Unity runs only some of them, such as Start and the
				// collision messages, as coroutines.
				if (result is IEnumerator routine && !mb.m_destroyed) StartCoroutine(mb, routine);
			}
			catch (Exception e)
			{
				LogException(mb.GetType().Name + "." + m.Name, e);
			}
		}

		static void LogException(string where, Exception e)
		{
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object o)
		{
			if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o);
		}

		static void ProcessDestroys()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] batch = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			s_objects.RemoveAll(go => go.m_destroyed);
			s_behaviours.RemoveAll(mb => mb.m_destroyed);
		}

		// OnDisable/OnDestroy for the tree (a child moved out by an OnDestroy escapes), then gone.
		static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			// Destroying a Transform matches none of the branches below, so nothing happens and
			// nothing is logged, whereas Unity logs an error and keeps the Transform.
			if (o is GameObject go)
			{
				go.m_dying = true;
				Unload(go);
				go.transform.m_parent?.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components) c.m_destroyed = true;
					g.m_destroyed = true;
				}
			}
			else if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour mb) UnloadBehaviour(mb);
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else if (!(o is Component))
			{
				o.m_destroyed = true;
			}
		}

		static void Unload(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb) UnloadBehaviour(mb);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.m_parent == go.transform) Unload(child.m_gameObject);
		}

		static void UnloadBehaviour(MonoBehaviour mb)
		{
			if (mb.m_enableSent)
			{
				mb.m_enableSent = false;
				Send(mb, "OnDisable");
			}
			if (mb.m_awoken) Send(mb, "OnDestroy");
			StopCoroutines(mb, null);
		}

		// ---- scenes ----

		static void ApplySceneLoads()
		{
			while (s_pendingLoads.Count > 0)
			{
				(string name, LoadSceneMode mode) = s_pendingLoads[0];
				s_pendingLoads.RemoveAt(0);
				if (!s_scenes.TryGetValue(name, out Action builder))
				{
					Console.WriteLine("Scene '" + name + "' couldn't be loaded: no such scene.");
					continue;
				}
				if (mode == LoadSceneMode.Single)
				{
					foreach (GameObject root in Roots)
					{
						if (root.m_keepOnLoad) continue;
						root.m_dying = true;
						DestroyNow(root);
					}
					s_objects.RemoveAll(go => go.m_destroyed);
					s_behaviours.RemoveAll(mb => mb.m_destroyed);
				}
				Build(builder);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.owner == (object)owner && (routine == null || c.root == routine)) c.done = true;
		}

		// Runs the coroutine up to its next wait.
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(c.owner.GetType().Name + " coroutine", e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				switch (top.Current)
				{
					case IEnumerator nested:
						c.stack.Push(nested);
						continue;
					case WaitForSeconds w:
						c.wait = Coroutine.Wait.Seconds;
						c.resumeAt = s_time + w.seconds;
						c.minFrame = s_frame + 1;
						return;
					case WaitForEndOfFrame _:
						c.wait = Coroutine.Wait.EndOfFrame;
						c.minFrame = s_frame;
						return;
					// A yielded Coroutine also lands here, so it waits one frame, whereas Unity
					// waits until that coroutine has finished.
					default:
						c.wait = Coroutine.Wait.NextFrame;
						c.minFrame = s_frame + 1;
						return;
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.done) continue;
				GameObject go = c.owner.m_gameObject;
				if (c.owner.m_destroyed || !go.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				bool ready;
				if (endOfFrame) ready = c.wait == Coroutine.Wait.EndOfFrame && s_frame >= c.minFrame;
				else if (c.wait == Coroutine.Wait.NextFrame) ready = s_frame >= c.minFrame;
				else if (c.wait == Coroutine.Wait.Seconds) ready = s_frame >= c.minFrame && s_time >= c.resumeAt - 1e-5;
				else ready = false;
				if (ready) Advance(c);
			}
			s_coroutines.RemoveAll(c => c.done);
		}

		// ---- animation events ----

		internal static void ScheduleAnimationEvent(Animator animator, string method, float seconds)
		{
			s_animEvents.Add((animator, method, s_time + seconds));
		}

		static void RunAnimationEvents()
		{
			var due = s_animEvents.FindAll(e => s_time >= e.due - 1e-5);
			s_animEvents.RemoveAll(e => s_time >= e.due - 1e-5);
			foreach (var e in due)
			{
				if (!e.animator || !e.animator.m_gameObject.activeInHierarchy) continue;
				SendMessage(e.animator.m_gameObject, e.method, null, false);
			}
		}
	}
}
