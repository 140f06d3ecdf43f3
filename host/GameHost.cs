using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start, as the engine's player would do it: builds the prefabs and the first scene, registers
/// the other scenes, and runs frames and console commands. Used by Program and by the tests.
/// </summary>
public static class GameHost
{
	public const float FRAME = 1f / 60f;

	/// <summary>
	/// True once `quit` was given or the game called Application.Quit.
	/// </summary>
	public static bool Done { get { return s_quit || Engine.QuitRequested; } }

	static bool s_quit;

	/// <summary>
	/// A fresh start: drops every object, makes the prefabs, registers the scenes and builds the first scene. Nothing runs until the
	/// first frame.
	/// </summary>
	public static void Start()
	{
		Engine.Reset();
		s_quit = false;
		Engine.Build(Prefabs.Make);
		Engine.RegisterScene("building_scene", Scene.BuildBuildingScene);
		Engine.RegisterScene("game_scene", Scene.BuildGameScene);
		Engine.RegisterScene("empty_scene", Scene.BuildEmptyScene);
		Engine.Build(Scene.BuildMain);
	}

	public static void Frames(int count = 1)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.RunFrame(FRAME);
	}

	/// <summary>
	/// The active object at a path ("Canvas/BaseGUI"), as GameObject.Find finds it; "NAME#N" is the
	/// N-th active root object of that name ("teleport(Clone)#2"). Null when none.
	/// </summary>
	public static GameObject Find(string path)
	{
		int hash = path.LastIndexOf('#');
		if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out int n)) return GameObject.Find(path);
		string name = path.Substring(0, hash);
		foreach (GameObject root in Engine.Roots)
			if (root.name == name && root.activeInHierarchy && --n == 0) return root;
		return null;
	}

	// ---- console commands ----

	/// <summary>
	/// Runs command lines in turn, as the console does (without echoing them), until the game is
	/// done; returns what they printed.
	/// </summary>
	public static string Run(IEnumerable<string> lines)
	{
		var output = new StringBuilder();
		foreach (string line in lines)
		{
			if (Done) break;
			output.Append(Command(line));
		}
		return output.ToString();
	}

	/// <summary>
	/// Runs one console line and returns what it prints (empty for most commands). Blank lines and
	/// lines starting with # do nothing.
	/// </summary>
	public static string Command(string line)
	{
		List<string> args = Split(line);
		if (args.Count == 0 || args[0].StartsWith("#")) return "";
		var output = new StringBuilder();
		try
		{
			Run(args, output);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
		{
			output.AppendLine("bad command: " + line.Trim());
		}
		return output.ToString();
	}

	static void Run(List<string> a, StringBuilder output)
	{
		switch (a[0])
		{
			case "frames":
				Frames(a.Count > 1 ? int.Parse(a[1], CultureInfo.InvariantCulture) : 1);
				break;
			case "key":
				if (a.Count < 2 || !Enum.TryParse(a[1], true, out KeyCode key) || int.TryParse(a[1], out _))
				{
					output.AppendLine("unknown key: " + (a.Count > 1 ? a[1] : ""));
					break;
				}
				Engine.PressKey(key);
				Frames(1);
				break;
			case "mouse":
				Engine.SetMousePosition(Point(a));
				break;
			case "click":
				Engine.SetMousePosition(Point(a));
				Engine.MouseButton(a.Count > 3 && a[3] == "right" ? 1 : 0);
				Frames(2);
				break;
			case "call":
				Call(a, output);
				break;
			case "touch":
				GameObject first = Active(a, 1, output), second = Active(a, 2, output);
				if (first && second) Engine.Touch(first, second, a.Count > 3 && a[3] == "end");
				break;
			case "screen":
				Screen(output);
				break;
			case "sounds":
				Sounds(output);
				break;
			case "quit":
				s_quit = true;
				break;
			default:
				output.AppendLine("unknown command: " + a[0]);
				break;
		}
	}

	static Vector3 Point(List<string> a)
	{
		return new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), 0f);
	}

	static GameObject Active(List<string> a, int index, StringBuilder output)
	{
		string path = a.Count > index ? a[index] : "";
		GameObject go = Find(path);
		if (!go) output.AppendLine("no active object: " + path);
		return go;
	}

	/// <summary>
	/// What a UI control wired in the scene does on a click: METHOD on a live component of the
	/// object, with the argument as a number or text; where the method takes a component, the
	/// component of that type on the object named by the argument, else on the object itself.
	/// Parameters left out take their defaults; a coroutine is started on the component; a value
	/// returned is printed. The class's static methods count too (`call PlayerMoney GetDollars`).
	/// </summary>
	static void Call(List<string> a, StringBuilder output)
	{
		GameObject go = Active(a, 1, output);
		if (!go) return;
		string name = a.Count > 2 ? a[2] : "";
		string arg = a.Count > 3 ? a[3] : null;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (MonoBehaviour mb in go.transform.GetComponentsInChildren<MonoBehaviour>())
		{
			if (mb.gameObject != go || !mb.enabled) continue;
			foreach (MethodInfo m in mb.GetType().GetMethods(flags))
			{
				if (m.Name != name || m.IsGenericMethod) continue;
				ParameterInfo[] ps = m.GetParameters();
				bool first = ps.Length > 0 && !ps[0].HasDefaultValue;
				int required = Array.FindAll(ps, p => !p.HasDefaultValue).Length;
				if (required > (first ? 1 : 0) || (arg != null && ps.Length == 0)) continue;
				if (arg == null && first && !typeof(Component).IsAssignableFrom(ps[0].ParameterType)) continue;
				object[] values = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) values[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
				if (arg != null || first)
				{
					if (!Argument(ps[0].ParameterType, arg, go, out values[0]))
					{
						output.AppendLine("bad argument for " + name + ": " + arg);
						return;
					}
				}
				object result;
				try
				{
					result = m.Invoke(m.IsStatic ? null : mb, BindingFlags.DoNotWrapExceptions, null, values, null);
				}
				catch (Exception e)
				{
					// As the engine does with an exception in a message: written out, and on.
					Console.Error.WriteLine("Exception in " + mb.GetType().Name + "." + name + ": " + e);
					output.AppendLine("exception in " + mb.GetType().Name + "." + name + ": " + e.Message);
					return;
				}
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
				else if (m.ReturnType != typeof(void)) output.AppendLine(name + " -> " + Show(result));
				return;
			}
		}
		output.AppendLine("no method " + name + " on " + a[1]);
	}

	static bool Argument(Type type, string arg, GameObject go, out object value)
	{
		value = null;
		if (typeof(Component).IsAssignableFrom(type))
		{
			GameObject from = arg == null ? go : Find(arg);
			value = from ? GetComponent(from, type) : null;
			return value != null;
		}
		if (arg == null) return false;
		if (type == typeof(string)) value = arg;
		else if (type == typeof(bool)) value = arg == "true" || arg == "1";
		else if (type.IsEnum) value = Enum.Parse(type, arg, true);
		else if (type == typeof(int) || type == typeof(float) || type == typeof(double))
			value = Convert.ChangeType(double.Parse(arg, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		else return false;
		return true;
	}

	static Component GetComponent(GameObject go, Type type)
	{
		return (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
	}

	static string Show(object value)
	{
		return value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value == null ? "null" : value.ToString();
	}

	/// <summary>
	/// Every active, enabled Text and TextMesh with a text, as "path: text", in scene order.
	/// </summary>
	static void Screen(StringBuilder output)
	{
		foreach (GameObject root in Engine.Roots)
		{
			var texts = new Dictionary<GameObject, List<string>>();
			foreach (Text t in root.transform.GetComponentsInChildren<Text>())
				if (t.enabled && t.text.Length > 0) Add(texts, t.gameObject, t.text);
			foreach (TextMesh t in root.transform.GetComponentsInChildren<TextMesh>())
				if (t.text.Length > 0) Add(texts, t.gameObject, t.text);
			if (texts.Count > 0) Walk(root.transform, texts, output);
		}
	}

	static void Add(Dictionary<GameObject, List<string>> texts, GameObject go, string text)
	{
		if (!texts.TryGetValue(go, out List<string> list)) texts[go] = list = new List<string>();
		list.Add(text);
	}

	/// <summary>
	/// Each AudioSource that played since the last `sounds`, as "path: clip, clip (loop)", then
	/// the mixer's volumes by name in dB.
	/// </summary>
	static void Sounds(StringBuilder output)
	{
		foreach (var plays in AudioSource.log.GroupBy(p => p.source))
			output.AppendLine(PathOf(plays.Key.transform) + ": " + string.Join(", ", plays.Select(p => (p.clip ? p.clip.name : "no clip") + (p.loop ? " (loop)" : ""))));
		AudioSource.log.Clear();
		foreach (KeyValuePair<string, float> f in Scene.Mixer.floats)
			if (f.Key.EndsWith("Volume")) output.AppendLine("mixer " + f.Key + ": " + f.Value.ToString("0.0", CultureInfo.InvariantCulture) + " dB");
	}

	static void Walk(Transform t, Dictionary<GameObject, List<string>> texts, StringBuilder output)
	{
		if (texts.TryGetValue(t.gameObject, out List<string> list))
			foreach (string text in list) output.AppendLine(PathOf(t) + ": " + text.Replace("\n", "\\n"));
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), texts, output);
	}

	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}

	/// <summary>
	/// Words split at blanks; "double quotes" keep a name with blanks ("Main Camera") together.
	/// </summary>
	static List<string> Split(string line)
	{
		var words = new List<string>();
		var word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char c in line ?? "")
		{
			if (c == '"') { quoted = !quoted; any = true; }
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (any) words.Add(word.ToString());
				word.Clear();
				any = false;
			}
			else { word.Append(c); any = true; }
		}
		if (any) words.Add(word.ToString());
		return words;
	}
}
