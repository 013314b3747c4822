// Runs the game through host/ in this process, as a user would type the commands, and keeps what it prints.
// Each run loads the game, the host and the stand-ins afresh, so that every run starts with the statics a new
// process has (two runs are two devices).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
	public readonly string Folder;
	public readonly string Data;
	public readonly string Backend;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly Device device = new Device();
	readonly Type host;

	class Device : AssemblyLoadContext
	{
		public Device() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			if (name.Name == "Host" || name.Name == "Game" || name.Name == "Stubs")
				return LoadFromAssemblyPath(path);
			return null;
		}
	}

	public GameRun(string folder = null)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Data = Path.Combine(Folder, "data");
		Backend = Path.Combine(Folder, "backend.json");
		host = device.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Host");
	}

	public string Output { get { return output.ToString(); } }

	// Starts the host on this run's data folder and backend.
	public GameRun Start(string platform = "LinuxPlayer", string server = "REAL", string data = null)
	{
		Console.SetOut(output);
		host.GetMethod("Start").Invoke(null, new object[] { new[] { "--platform", platform, "--server", server, "--data", data ?? Data, "--backend", Backend } });
		// A launch seeds its rolls anew; a test's run starts from a known seed, so that what it plays is known.
		Call("UnityEngine.Random", "InitState", 0);
		return this;
	}

	// Runs commands; returns what they printed.
	public string Do(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines)
			if (!(bool)host.GetMethod("Execute").Invoke(null, new object[] { line }))
				break;
		return output.ToString().Substring(from);
	}

	// Calls a static member of this device's game or stand-ins, as a test's own call to a stand-in.
	public object Call(string typeName, string method, params object[] args)
	{
		foreach (string assembly in new[] { "Stubs", "Game" })
		{
			Type type = device.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(typeName);
			if (type != null)
				return type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
		}
		throw new ArgumentException("no type " + typeName);
	}

	// This device's saved PlayerPrefs file.
	public string Prefs()
	{
		string path = Path.Combine(Data, "prefs.json");
		return File.Exists(path) ? File.ReadAllText(path) : "";
	}

	// This device's saved game: the REAL server's save in its PlayerPrefs.
	public JObject Save()
	{
		return JObject.Parse((string)JObject.Parse(Prefs())["REAL_SAVE"]);
	}

	// A player who went from the title to the lobby once on a new device and quit, then had its saved game edited
	// (and the backend store, given the player's PlayFabId) before this run, which is not started yet.
	public static GameRun Returning(Action<JObject> save, Action<JObject, string> backend = null)
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		using (GameRun first = new GameRun(folder).Start())
			first.Do("wait 8", "tap btn_start", "wait 14", "quit");
		string path = Path.Combine(folder, "data", "prefs.json");
		JObject prefs = JObject.Parse(File.ReadAllText(path));
		JObject data = JObject.Parse((string)prefs["REAL_SAVE"]);
		save(data);
		prefs["REAL_SAVE"] = data.ToString(Newtonsoft.Json.Formatting.None);
		// The hash that ObscuredPrefs keeps beside the value, written as the game would.
		prefs["REAL_SAVE.hash"] = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes((string)prefs["REAL_SAVE"]))).ToLowerInvariant();
		File.WriteAllText(path, prefs.ToString());
		GameRun run = new GameRun(folder);
		if (backend != null)
		{
			JObject store = JObject.Parse(File.ReadAllText(run.Backend));
			backend(store, (string)prefs["PlayFabId"]);
			File.WriteAllText(run.Backend, store.ToString());
		}
		return run;
	}

	// The text of the label whose path ends with path, or null when it is not shown.
	public static string Label(string shown, string path)
	{
		Match m = Regex.Match(shown, "/" + Regex.Escape(path) + ": label \"([^\"]*)\"");
		return m.Success ? m.Groups[1].Value : null;
	}

	public void Dispose()
	{
		host.GetMethod("End").Invoke(null, null);
		Console.SetOut(console);
		device.Unload();
	}
}
