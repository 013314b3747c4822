// The start of the game without Unity: device options, the scene builders, the wiring a scene file would hold,
// and the typed commands (wait, tap, type, key, pause, resume, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	// The PlayFabManager server a scene would set (--server): ALPHA, BETA or REAL.
	public static string Server = "REAL";

	const int WireDepth = 4;

	public static void Start(string[] args)
	{
		string platform = "LinuxPlayer";
		string server = "REAL";
		string data = "./game-data";
		string backend = "./backend.json";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--platform": platform = args[i + 1]; break;
				case "--server": server = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--backend": backend = args[i + 1]; break;
				default: Console.WriteLine("unknown option " + args[i]); break;
			}
		}
		Engine.Reset();
		Engine.DataPath = Path.GetFullPath(data);
		Directory.CreateDirectory(Engine.DataPath);
		RuntimePlatform p;
		if (Enum.TryParse(platform, true, out p))
			Application.platform = p;
		else
			Console.WriteLine("unknown platform " + platform);
		// Installed from the store under the game's own package name.
		Application.bundleIdentifier = KiwiDefines.packageName;
		Server = server.ToUpperInvariant();
		PlayFab.PlayFabSettings.BackendFile = Path.GetFullPath(backend);
		Scenes.Register();
		Engine.LoadScene("SceneSplash");
		Engine.Frame();
	}

	// Runs one command line; false when the run should end.
	public static bool Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0)
			return !Engine.QuitRequested;
		Console.WriteLine("> " + line);
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "wait":
				float seconds;
				if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Engine.Run(seconds);
				else
					Console.WriteLine("wait needs seconds");
				break;
			case "tap":
				Tap(rest);
				break;
			case "type":
				Type(rest);
				break;
			case "key":
				KeyCode key;
				if (Enum.TryParse(rest, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
				{
					Engine.PressKey(key);
					Engine.Frame();
				}
				else
				{
					Console.WriteLine("unknown key " + rest);
				}
				break;
			case "pause":
				Engine.Pause(true);
				Engine.Frame();
				break;
			case "resume":
				Engine.Pause(false);
				Engine.Frame();
				break;
			case "show":
				Show();
				break;
			case "quit":
				End();
				return false;
			default:
				Console.WriteLine("unknown command " + command);
				break;
		}
		if (Engine.QuitRequested)
		{
			End();
			return false;
		}
		return true;
	}

	// The end of a run: OnApplicationQuit to every behaviour and the prefs saved.
	public static void End()
	{
		Engine.Quit();
	}

	// The active GameObject whose path ends with path (names split by '/'), first in hierarchy order.
	public static GameObject Find(string path)
	{
		string wanted = path.Trim('/');
		foreach (GameObject go in Engine.AllObjectsInOrder())
		{
			if (!go.activeInHierarchy)
				continue;
			string p = Engine.PathOf(go);
			if (p == wanted || p.EndsWith("/" + wanted))
				return go;
		}
		return null;
	}

	static void Tap(string path)
	{
		foreach (GameObject go in Engine.AllObjectsInOrder())
		{
			UICamera cam = go.GetComponent<UICamera>();
			if (cam != null && !cam.useTouch)
			{
				Console.WriteLine("touch is off");
				return;
			}
		}
		GameObject target = Find(path);
		if (target == null)
		{
			Console.WriteLine("no such object");
			return;
		}
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
	}

	// "type PATH TEXT": PATH is the first word, TEXT the rest of the line.
	static void Type(string rest)
	{
		int space = rest.IndexOf(' ');
		string path = space < 0 ? rest : rest.Substring(0, space);
		string text = space < 0 ? "" : rest.Substring(space + 1);
		GameObject target = Find(path);
		UIInput input = target == null ? null : target.GetComponent<UIInput>();
		if (input == null)
		{
			Console.WriteLine("no such object");
			return;
		}
		input.value = text;
		input.Submit();
		Engine.Frame();
	}

	static void Show()
	{
		Console.WriteLine("scene: " + (Engine.ActiveScene ?? "none"));
		Console.WriteLine("music: " + (AudioController.musicPlaying ?? "none"));
		foreach (GameObject go in Engine.AllObjectsInOrder())
		{
			if (!go.activeInHierarchy)
				continue;
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is UILabel)
					parts.Add("label \"" + OneLine(((UILabel)c).text) + "\"");
				else if (c is UISprite)
					parts.Add("sprite " + ((UISprite)c).spriteName);
				else if (c is UITexture)
				{
					Texture t = ((UITexture)c).mainTexture;
					parts.Add("texture " + (t == null ? "none" : t.name));
				}
				else if (c is UISlider)
					parts.Add("slider " + ((UISlider)c).value.ToString("0.##", CultureInfo.InvariantCulture));
				else if (c is UIToggle)
					parts.Add("toggle " + (((UIToggle)c).value ? "on" : "off"));
				else if (c is UIInput)
					parts.Add("input \"" + OneLine(((UIInput)c).value) + "\"");
			}
			if (parts.Count > 0)
				Console.WriteLine("  " + Engine.PathOf(go) + ": " + string.Join(", ", parts));
		}
	}

	static string OneLine(string s)
	{
		return (s ?? "").Replace("\r", "").Replace("\n", "\\n");
	}

	// Fills what a scene file would: each null public or [SerializeField] field of a UnityEngine.Object type on the
	// game's behaviours under root. A game behaviour type already in the loaded scenes is referenced; any other
	// component type gets a new child named after the field carrying it; a GameObject field gets an empty child.
	// Arrays and lists are left alone; the stand-ins' own fields too.
	public static void Wire(GameObject root)
	{
		Wire(root, 0);
	}

	static void Wire(GameObject root, int depth)
	{
		if (root == null || depth > WireDepth)
			return;
		foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
		{
			if (IsStandIn(mb.GetType()))
				continue;
			for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
						continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if ((UnityEngine.Object)f.GetValue(mb) != null)
						continue;
					GameObject made;
					object value = Make(mb, f, out made);
					if (value == null)
						continue;
					f.SetValue(mb, value);
					if (made != null)
						Wire(made, depth + 1);
				}
			}
		}
	}

	static bool IsStandIn(System.Type t)
	{
		return t.Assembly == typeof(Engine).Assembly;
	}

	static object Make(MonoBehaviour owner, FieldInfo f, out GameObject made)
	{
		made = null;
		System.Type ft = f.FieldType;
		if (ft == typeof(GameObject))
		{
			made = Scenes.Child(owner.gameObject, f.Name);
			return made;
		}
		if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)
			return null;
		if (typeof(MonoBehaviour).IsAssignableFrom(ft) && !IsStandIn(ft))
		{
			foreach (GameObject go in Engine.AllObjectsInOrder())
			{
				Component present = go.GetComponent(ft);
				if (present != null && present.GetType() == ft)
					return present;
			}
		}
		if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))
			return null;
		made = Scenes.Child(owner.gameObject, f.Name);
		if (ft == typeof(Transform))
			return made.transform;
		return made.AddComponent(ft);
	}
}
