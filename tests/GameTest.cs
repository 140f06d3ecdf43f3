using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, in a fresh data folder (a new player), and fails
/// when the game threw: the engine stand-in reports a script's exception on standard error.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter m_errors = new StringWriter();
	readonly TextWriter m_stderr = Console.Error;

	protected GameTest()
	{
		Directory.CreateDirectory(m_dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_dataDir);
		Console.SetError(m_errors);
		StartAsNewProcess();
	}

	/// <summary>
	/// Quits and starts again on the same data folder, as a player does.
	/// </summary>
	protected void Restart()
	{
		StartAsNewProcess();
	}

	static void StartAsNewProcess()
	{
		ResetStatics();
		GameHost.Start();
	}

	/// <summary>
	/// The game's static fields as a new process has them, taken at the first start.
	/// </summary>
	static List<(FieldInfo field, object value)> s_statics;

	/// <summary>
	/// Puts every static field of the game's classes back to its initial value, as a new process
	/// would have it (the game keeps money, save data, modes and achievement progress in statics).
	/// The first call records the values after running each class's static initializer. Values are
	/// put back as recorded, except objects, which are made anew: arrays copied from the record,
	/// others (the empty lists, GameData, Localization) with their parameterless constructor.
	/// Readonly statics are left alone.
	/// </summary>
	static void ResetStatics()
	{
		if (s_statics == null)
		{
			s_statics = new List<(FieldInfo, object)>();
			foreach (Type t in typeof(Game).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					object value = f.GetValue(null);
					s_statics.Add((f, value is Array a ? a.Clone() : value));
				}
			}
			return;
		}
		foreach ((FieldInfo field, object value) in s_statics)
		{
			object fresh = value;
			if (value is Array a) fresh = a.Clone();
			else if (value != null && !(value is string) && !value.GetType().IsValueType) fresh = Activator.CreateInstance(value.GetType(), true);
			field.SetValue(null, fresh);
		}
	}

	/// <summary>
	/// Runs console commands, as the console does, and returns what they print.
	/// </summary>
	protected string Run(params string[] lines)
	{
		return GameHost.Run(lines);
	}

	/// <summary>
	/// A new player: the intro cartoon plays to its end and the game opens with ragdoll no. 1.
	/// </summary>
	protected void NewPlayerInGame()
	{
		GameHost.Frames(400);
	}

	/// <summary>
	/// The OK button of the new player's first tutorial message.
	/// </summary>
	protected void CloseFirstTutorialMessage()
	{
		Run("call \"Canvas/tutorial_holder/tutorial(Clone)/1/b_ok\" ClickF");
	}

	/// <summary>
	/// A weapon button (PlacementGrid.CreateMine, ...), then a click that places the weapon at a
	/// screen point.
	/// </summary>
	protected static void Place(string create, int x, int y)
	{
		GameHost.Run(new[] { "call PlacementGrid " + create, $"mouse {x} {y}", "frames 10", $"click {x} {y}", "frames 10" });
	}

	protected static T Get<T>(string path) where T : Component
	{
		GameObject go = GameHost.Find(path);
		Assert.True(go != null, "no active object " + path);
		return go.GetComponent<T>();
	}

	public void Dispose()
	{
		Console.SetError(m_stderr);
		Directory.Delete(m_dataDir, true);
		Assert.Equal("", m_errors.ToString());
	}
}
