// Runs the game through host/ in this process, as a user would type the commands, and keeps what it prints.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
	public readonly string Folder;
	public readonly string Data;
	public readonly string Backend;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameRun(string folder = null)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Data = Path.Combine(Folder, "data");
		Backend = Path.Combine(Folder, "backend.json");
	}

	public string Output { get { return output.ToString(); } }

	// Starts the host on this run's data folder and backend, then runs each command.
	public GameRun Start(string platform = "LinuxPlayer", string server = "REAL", string data = null)
	{
		Console.SetOut(output);
		Host.Start(new[] { "--platform", platform, "--server", server, "--data", data ?? Data, "--backend", Backend });
		return this;
	}

	// Runs commands; returns what they printed.
	public string Do(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines)
			if (!Host.Execute(line))
				break;
		return output.ToString().Substring(from);
	}

	public void Dispose()
	{
		Host.End();
		Console.SetOut(console);
	}
}
