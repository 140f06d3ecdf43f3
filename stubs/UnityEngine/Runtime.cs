// Stand-in for UnityEngine's Time, Input, KeyCode, Screen, Application, Debug, PlayerPrefs and
// JsonUtility: headless, input set by the host for one frame (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.s_time; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		Alpha1 = 49, Alpha2, Alpha3, Alpha4,
	}

	// Keys and mouse buttons pressed by the host are down (and held) for one frame.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		internal static readonly HashSet<int> s_mouseDown = new HashSet<int>();
		internal static Vector3 s_mousePosition;

		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
		// The game asks only for the mouse buttons by name ("mouse 0").
		public static bool GetKey(string name)
		{
			// Names that don't start with "mouse " give false in this stub, unlike Unity, which
			// also reads key names such as "space" and throws on an unknown name.
			return name.StartsWith("mouse ") && s_mouseDown.Contains(int.Parse(name.Substring(6)));
		}

		public static bool GetMouseButtonDown(int button) { return s_mouseDown.Contains(button); }

		internal static void EndFrame()
		{
			s_keys.Clear();
			s_mouseDown.Clear();
		}

		internal static void Clear()
		{
			s_keys.Clear();
			s_mouseDown.Clear();
			s_mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the size at 1920 by 1080, unlike Unity, which reports the size of the
		/// actual screen or window.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Application
	{
		// $GAME_DATA_DIR, else ~/.local/share/ragdoll-game; created when missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					dir = Path.Combine(home, ".local", "share", "ragdoll-game");
				}
				dir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>
		/// This stub only sets the engine's quit flag, while a Unity player closes the application.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The body is empty, so nothing is drawn, unlike Unity, which draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	// Kept in persistentDataPath/playerprefs.txt, one "key<TAB>value" a line, written on each set.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, float> s_values;
		static string s_file;

		static Dictionary<string, float> Values()
		{
			string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
			if (s_values != null && file == s_file) return s_values;
			s_file = file;
			s_values = new Dictionary<string, float>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0 && float.TryParse(line.Substring(tab + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
						s_values[line.Substring(0, tab)] = v;
				}
			}
			return s_values;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Values().TryGetValue(key, out float v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Dictionary<string, float> values = Values();
			values[key] = value;
			var lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value.ToString("R", CultureInfo.InvariantCulture));
			File.WriteAllLines(s_file, lines);
		}
	}

	// Hands on to System.Text.Json, with the engine's field rules: public fields and
	// [SerializeField] ones, not [NonSerialized], no properties.
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } },
		};

		static void SerializedFieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			info.Properties.Clear();
			for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
					p.Get = f.GetValue;
					p.Set = f.SetValue;
					info.Properties.Add(p);
				}
			}
		}

		public static string ToJson(object obj)
		{
			return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_options);
		}

		public static T FromJson<T>(string json)
		{
			return string.IsNullOrWhiteSpace(json) ? default(T) : JsonSerializer.Deserialize<T>(json, s_options);
		}
	}
}
