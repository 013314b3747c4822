// Stand-in for the iOS native plug-in's Game Center (GameCenterManager, GK_Player): Init signs this device's
// local player in on the next frame and raises OnAuthFinished; the native achievements UI prints.
using System;
using UnityEngine;

public class GK_Player
{
	public string Id;

	public GK_Player(string id)
	{
		Id = id;
	}
}

public class GameCenterManager : ISN_Singleton<GameCenterManager>
{
	public static event Action<bool> OnAuthFinished;

	private bool initialized = false;
	private GK_Player player = null;

	public static bool IsInitialized { get { return instance.initialized; } }
	public static bool IsPlayerAuthenticated { get { return instance.player != null; } }
	public static GK_Player Player { get { return instance.player; } }

	public static void Init()
	{
		GameCenterManager manager = instance;
		if (manager.initialized)
			return;

		Engine.Post(() =>
		{
			manager.initialized = true;
			manager.player = new GK_Player("G:" + SystemInfo.deviceUniqueIdentifier);
			Debug.Log("Game Center signed in " + manager.player.Id);
			foreach (Action<bool> h in PluginHandlers.Alive(OnAuthFinished))
				h(true);
		});
	}

	public static void ShowAchievements()
	{
		Debug.Log("Game Center achievements UI");
	}
}
