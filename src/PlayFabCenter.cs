/*
 * Static store for PlayFab results such as leaderboards, news, title data and friends, read and
 * written by other components. SortrequestFriendsList gives each pending friend request without a
 * display name the localized no-name label, then sorts the list by name.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class PlayFabCenter {

	public static double currentTime = 0;

	public static int currentScore = 0;
	public static bool topScore_update = false;
	public static bool currentScore_update = false;
	public static bool friendsScore_update = false;
	public static List<PlayerLeaderboardEntry> topScoreList = null;
	public static List<PlayerLeaderboardEntry> currentScoreList = null;
	public static List<PlayerLeaderboardEntry> friendsScoreList = null;

	public static List<TitleNewsItem> titleNewsList = null;
	public static Dictionary<string, string> titleDataList = null;

	public static List<FriendInfo> friendsList = null;
	public static PlayfabRequestAddFriendList requestFriendsList = null;
	public static void SortrequestFriendsList()
	{
		if (requestFriendsList == null)
			return;
		if (requestFriendsList.FriendList == null)
			return;

		// Names are filled in first because the sort below calls CompareTo on DisplayName, which
		// would throw on a null name.
		var noNameList = requestFriendsList.FriendList.FindAll(PlayfabRequestAddFriendInfo => string.IsNullOrEmpty(PlayfabRequestAddFriendInfo.DisplayName));
		if (noNameList != null)
		{
			for (int i = 0; i < noNameList.Count; i++)
			{
				noNameList[i].DisplayName = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
			}
		}
		// string.CompareTo is culture-sensitive, so the order can differ between device languages.
		requestFriendsList.FriendList.Sort((a, b) => a.DisplayName.CompareTo(b.DisplayName));
	}
}
