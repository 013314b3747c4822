/*
 * Runs the ranking screen: it asks PlayFab for the world and friends top-100 boards, shows
 * whichever tab is selected, and keeps a countdown label to the weekly reset at UTC midnight going
 * into Monday. Awake wires the buttons and the three response events. Start selects the world tab.
 * Open starts the requests. Responses received while the screen is inactive are ignored. The world
 * response also stores a better personal rank.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;

public class MenuRanking : MenuBase
{
	public GameObject btn_back;

	public GameObject btn_guide;

	public WorldRankUI worldRankUI;

	public FriendsRankUI friendsRankUI;

	public UIToggle tg_world;

	public UIToggle tg_friend;

	public UILabel lb_remain_time;

	private void Awake()
	{
		UIEventListener.Get(this.btn_back).onClick = this.BackMenu;
		UIEventListener.Get(this.btn_guide).onClick = this.OpenGuide;
		UIEventListener.Get(this.tg_world.gameObject).onClick = this.ClickToggle;
		UIEventListener.Get(this.tg_friend.gameObject).onClick = this.ClickToggle;
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetLeaderBoard, this.ResponseGetLeaderBoard);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetFriendLeaderBoard, this.ResponseGetFriendLeaderBoard);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.UpdatePlayerStatistics, this.UpdateRank);
	}

	private void Start()
	{
		this.tg_world.value = true;
		this.UpdateToggle();
	}

	public override void Open()
	{
		base.Open();
		this.RequestGetLeaderboard();
	}

	/// <summary>
	/// Without a login, nothing is requested and no loading indicator is shown. Both boards are
	/// fetched from position 0 with up to 100 entries, behind one loading indicator that
	/// ResponseGetLeaderBoard hides.
	/// </summary>
	private void RequestGetLeaderboard()
	{
		if (!PlayFabManager.Instance.IsLogin)
		{
			return;
		}
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		PlayFabManager.Instance.RequestGetLeaderboard(KiwiDefines.TopScore, 0, 100);
		PlayFabManager.Instance.RequestGetFriendLeaderboard(KiwiDefines.TopScore, 0, 100);
	}

	/// <summary>
	/// Rebuilds the countdown text on every physics step, so the seconds stay current.
	/// </summary>
	private void FixedUpdate()
	{
		this.UpdateTime();
	}

	private void OpenGuide(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast<LobbyManager.POPUP_LIST>(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.GUIDE_RANKING);
	}

	private DateTime GetUTC()
	{
		return DateTime.UtcNow;
	}

	private void UpdateTime()
	{
		// DayOfWeek counts Sunday as 0, so daysLeft is 7 on Sunday and 1 on Saturday; e.g. Wednesday
		// (3) gives 4 days left.
		int daysLeft = 7 - (int)this.GetUTC().DayOfWeek;
		string localization = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Ranking_RemainTime);
		string text = string.Empty;
		// On Sunday the label shows the time left until UTC midnight. For example, 22:15:30 gives
		// 01:44:29.
		if (daysLeft == 7)
		{
			int hours = 23 - this.GetUTC().Hour;
			int minutes = 59 - this.GetUTC().Minute;
			int seconds = 59 - this.GetUTC().Second;
			text = string.Format("{0} [FFA300]{1:D2}:{2:D2}:{3:D2}[-]", localization, hours, minutes, seconds);
		}
		else
		{
			// From Monday to Friday daysLeft is 6 down to 2, and the plural days string is used.
			// Saturday gives 1 and uses the singular string.
			if (daysLeft > 1)
			{
				string days = string.Format(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Ranking_RemainDays), daysLeft);
				text = string.Format("{0} [FFA300]{1}[-]", localization, days);
			}
			else
			{
				string days = string.Format(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Ranking_RemainDay), daysLeft);
				text = string.Format("{0} [FFA300]{1}[-]", localization, days);
			}
		}
		this.lb_remain_time.text = text;
	}

	private void ResponseGetLeaderBoard()
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		// Only the world response hides the loading indicator. It then records the best rank,
		// flags rank rewards for update and saves before refreshing the tab.
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		this.SetBestRank();
		UserData.Instance.rank_reward_update = true;
		UserData.Instance.Save("ResponseGetLeaderboardAround", true);
		this.UpdateToggle();
	}

	private void SetBestRank()
	{
		if (PlayFabCenter.topScoreList == null)
		{
			return;
		}
		if (PlayFabCenter.topScoreList.Count == 0)
		{
			return;
		}
		if (PlayFabCenter.currentScoreList == null || PlayFabCenter.currentScoreList.Count == 0)
		{
			return;
		}
		// The first entry of currentScoreList is taken as the player's own. Position starts at 0,
		// so 1 is added. For example, Position 4 becomes rank 5, which replaces a stored 12.
		PlayerLeaderboardEntry playerLeaderboardEntry = PlayFabCenter.currentScoreList[0];
		// Rank 0 means no rank stored yet; otherwise a lower (better) rank replaces the stored one
		// and achievements are rechecked. A player without a score is unranked (MyRankUI shows "-").
		if (playerLeaderboardEntry.StatValue > 0 && ((int)UserData.Instance.bestrank > playerLeaderboardEntry.Position + 1 || (int)UserData.Instance.bestrank == 0))
		{
			UserData.Instance.bestrank = playerLeaderboardEntry.Position + 1;
			EventManager.Broadcast(LobbyManager.EVENT.UPDATE_ACHIEVEMENT);
		}
	}

	private void ResponseGetFriendLeaderBoard()
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		this.UpdateToggle();
	}

	private void ClickToggle(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		this.UpdateToggle();
	}

	/// <summary>
	/// After statistics are updated, only the board whose toggle is on is fetched again, with the
	/// same 0 to 100 range.
	/// </summary>
	private void UpdateRank()
	{
		if (!PlayFabManager.Instance.IsLogin)
		{
			return;
		}
		if (this.tg_world.value)
		{
			PlayFabManager.Instance.RequestGetLeaderboard(KiwiDefines.TopScore, 0, 100);
		}
		if (this.tg_friend.value)
		{
			PlayFabManager.Instance.RequestGetFriendLeaderboard(KiwiDefines.TopScore, 0, 100);
		}
	}

	/// <summary>
	/// Each panel is shown to match its toggle. A panel is rebuilt only when its toggle is on and
	/// PlayFabCenter flags new data for it.
	/// </summary>
	private void UpdateToggle()
	{
		this.worldRankUI.gameObject.SetActive(this.tg_world.value);
		this.friendsRankUI.gameObject.SetActive(this.tg_friend.value);
		if (this.tg_world.value && PlayFabCenter.topScore_update)
		{
			this.worldRankUI.UpdateUI();
		}
		if (this.tg_friend.value && PlayFabCenter.friendsScore_update)
		{
			this.friendsRankUI.UpdateUI();
		}
	}

	private void BackMenu(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast<LobbyManager.MENU_LIST>(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.LOBBY);
	}
}
