// Stand-in for the iOS native plug-in's Game Center (GameCenterManager, GK_Player): Init signs this device's
// local player in on the next frame and raises OnAuthFinished; achievements are kept in memory and the
// native UI prints.
using System;
using System.Collections.Generic;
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
	private Dictionary<string, float> achievements = new Dictionary<string, float>();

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

	public static void SubmitAchievement(float percent, string achievementId)
	{
		instance.achievements[achievementId] = percent;
		Debug.Log("Achievement submitted " + achievementId + " " + percent + "%");
	}

	public static float GetAchievementProgress(string achievementId)
	{
		float percent;
		instance.achievements.TryGetValue(achievementId, out percent);
		return percent;
	}
}
