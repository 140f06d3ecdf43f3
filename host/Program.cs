using System;

/// <summary>
/// The console: builds the game, then reads one command a line from standard input until `quit`,
/// the end of input, or the game's own Application.Quit. The game moves only on `frames`, `key`
/// and `click`. Piped commands are echoed before their output.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameHost.Start();
		string line;
		while (!GameHost.Done && (line = Console.ReadLine()) != null)
		{
			// Piped input is echoed so the output reads as a transcript.
			if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
			Console.Write(GameHost.Command(line));
		}
	}
}
