// Stand-in for the Android native plug-in's Google Play Games services (GooglePlayManager, GooglePlayerTemplate,
// GooglePlayResult, GPAchievement, GPAchievementState): the local player's id comes from the device id,
// the OAuth token is "token-" + that id, achievements are kept in memory, scores and the native UIs print.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED
}

public class GPAchievement
{
	public GPAchievementState State;

	public GPAchievement(GPAchievementState state)
	{
		State = state;
	}
}

public class GooglePlayResult
{
	public bool IsSucceeded;

	public GooglePlayResult(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}
}

public class GooglePlayerTemplate
{
	public string playerId;

	public GooglePlayerTemplate(string playerId)
	{
		this.playerId = playerId;
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;
	public static Action<string> ActionOAuthTokenLoaded;

	public GooglePlayerTemplate player = null;
	public string currentAccount = string.Empty;
	public string loadedAuthToken = string.Empty;

	private List<string> unlocked = new List<string>();

	private static string LocalPlayerId
	{
		get { return "g" + SystemInfo.deviceUniqueIdentifier; }
	}

	// Called by GooglePlayConnection when it signs the local player in.
	internal void SignIn()
	{
		player = new GooglePlayerTemplate(LocalPlayerId);
		currentAccount = LocalPlayerId + "@gmail.example";
	}

	public void LoadToken()
	{
		Engine.Post(() =>
		{
			loadedAuthToken = "token-" + LocalPlayerId;
			foreach (Action<string> h in PluginHandlers.Alive(ActionOAuthTokenLoaded))
				h(loadedAuthToken);
		});
	}

	public GPAchievement GetAchievement(string id)
	{
		return new GPAchievement(unlocked.Contains(id) ? GPAchievementState.STATE_UNLOCKED : GPAchievementState.STATE_REVEALED);
	}

	public void UnlockAchievementById(string id)
	{
		if (!unlocked.Contains(id))
			unlocked.Add(id);
		Debug.Log("Achievement unlocked " + id);
	}

	public void LoadAchievements()
	{
		Engine.Post(() =>
		{
			foreach (Action<GooglePlayResult> h in PluginHandlers.Alive(ActionAchievementsLoaded))
				h(new GooglePlayResult(true));
		});
	}

	public void ResetAllAchievements()
	{
		unlocked.Clear();
		Debug.Log("Achievements reset");
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("Google Play achievements UI");
	}

	public void ShowLeaderBoardsUI()
	{
		Debug.Log("Google Play leaderboards UI");
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		Debug.Log("Score submitted " + leaderboardId + " " + score);
	}

	public void ResetLeaderBoard(string leaderboardId)
	{
		Debug.Log("Leaderboard reset " + leaderboardId);
	}
}
