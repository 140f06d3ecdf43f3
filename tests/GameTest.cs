using System;
using System.IO;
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
		GameHost.Start();
	}

	/// <summary>
	/// Quits and starts again on the same data folder, as a player does.
	/// </summary>
	protected void Restart()
	{
		GameHost.Start();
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
