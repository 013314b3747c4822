/*
 * Renders one leaderboard row and, on the local player's row in the world list, a reward button
 * gated by a cooldown stored in UserData. UpdateUI stores the entry and sets the labels and button
 * visibility, and FixedUpdate then refreshes the cooldown text each physics step. Tapping another
 * player's info button requests their user data. Every row listens for the result, and only the
 * row whose entry matches the requested id opens the friend-info popup. The reward amount comes
 * from the rank ranges in the CSV reward table.
 */
using UnityEngine;
using PlayFab.ClientModels;
using JsonFx.Json;

public class RankItem : MonoBehaviour {
	public enum KIND {
		WORLD = 0,
		FRIENDS,
	}

	public UILabel lb_rank_top;
	public UILabel lb_rank;
	public UILabel lb_display_name;
	public UILabel lb_score;
    public GameObject btn_friends_info;

	public GameObject btn_report;
	
	public GameObject reward;
	public UILabel lb_reward;
	public GameObject btn_my_reward;
	public UILabel lb_my_reward;
	public GameObject reward_cooltime;
	public UILabel lb_cooltime;

	/// <summary>
	/// Positions below this value (zero-based, so ranks 1 to 3) use the top-rank label instead of
	/// the plain one.
	/// </summary>
	int color_rank = 3;

    public KIND kind { get; set; }
    public PlayerLeaderboardEntry entry { get; set; }

    public void UpdateUI(PlayerLeaderboardEntry entry) {
        this.entry = entry;

        // Position is zero-based: position 0 shows "1" on lb_rank_top, and position 3 shows "4" on
        // lb_rank.
        lb_rank_top.gameObject.SetActive(entry.Position < color_rank);
        lb_rank.gameObject.SetActive(entry.Position >= color_rank);

        lb_rank.text = (entry.Position + 1).ToString();
        lb_rank_top.text = (entry.Position + 1).ToString();
        lb_display_name.text = entry.DisplayName;

        if (string.IsNullOrEmpty(entry.DisplayName)) {
            lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
        }

        lb_score.text = entry.StatValue.ToString();

        // The local player's row is colored differently from every other row.
        if (entry.PlayFabId == PlayFabManager.Instance.PlayFabId) {
            Defines.ColorLabel(lb_display_name, "E58548");
        }
        else {
            Defines.ColorLabel(lb_display_name, "A18FCD");
        }

        UpdateRewardButtonState();
    }

    /// <summary>
    /// entry stays null until UpdateUI runs, so the timer does not tick before then.
    /// </summary>
    void FixedUpdate() {
        if (entry == null) {
            return;
        }

        UpdateRemainTime();
    }

	// Use this for initialization
	void Start () {
        UIEventListener.Get(btn_my_reward).onClick = ClickReward;
        UIEventListener.Get(btn_friends_info).onClick = ClickFriendsInfo;
        EventManager.AddListener(GlobalOption.Event.Localize, OnLocalize);
        EventManager.AddListener<GetUserDataResult>
                        (PlayFabManager.RESPONSE_EVENT.GetUserDataResult, GetUserDataResult);
    }

    void ClickFriendsInfo(GameObject go) {
        if (entry == null) {
            return;
        }

        RequestGetInformation();
    }
    
    void RequestGetInformation() {
        EventManager.Broadcast(LoadingUI.EVENT.SHOW);

        PlayFabData data = new PlayFabData();
        data.Kind = PlayFabData.KIND.Get_Friends;
        // This object travels as CustomData and comes back with the result, which lets the
        // receiving row match the reply to its own entry.
        data.Key = "PlayfabId";
        data.Data = entry.PlayFabId;

        PlayFabManager.Instance.RequestGetUserData(data);
    }

    void GetUserDataResult(GetUserDataResult result) {
        // Every row hides the loading indicator on every result it receives, before the filters
        // below run.
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);

        if (!gameObject.activeInHierarchy) {
            return;
        }

        if (!(result.CustomData is PlayFabData)) {
            return;
        }

        PlayFabData data = (PlayFabData)result.CustomData;

        // Each listening row gets every result; only the row that asked for this id goes on.
        if (data.Data != entry.PlayFabId) {
            return;
        }

        // Only the save-data field is read; it is deserialized from JSON into SaveData and passed
        // to the popup.
        if (data.Kind == PlayFabData.KIND.Get_Friends &&
            result.Data.ContainsKey(KiwiDefines.SaveKey)) {
            string value = result.Data[KiwiDefines.SaveKey].Value;

            SaveData saveData = JsonReader.Deserialize<SaveData>(value);
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_FRIENDS_INFO, saveData);
        }
    }

	void OnLocalize () {
        if (entry == null) {
            return;
        }
		
		// Only the no-name fallback depends on language; a real display name stays as it is.
		if (string.IsNullOrEmpty(entry.DisplayName)) {
            lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
        }
	}
	
	void ClickReward(GameObject go) {
        if (entry == null) {
            return;
        }
        
		GetRankReward();
	}

	void GetRankReward() {
		// Only the player's own row can claim, and only after the cooldown reaches zero. Claiming
		// restarts the cooldown and clears rank_reward_update, which switches the timer label to
		// the refresh text.
		if (entry.PlayFabId == PlayFabManager.Instance.PlayFabId)
		{
			if (UserData.Instance.rank_reward_remain_time <= 0f)
			{
				UserData.Instance.rank_reward_remain_time = (float)KiwiDefines.rank_reward_remain_time;
				UserData.Instance.rank_reward_update = false;
				
				string reward_name = string.Empty;
				// The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2
				// and picks one of three reward names.
				int rand_name = Random.Range(0, 3);
				
				if (rand_name == 0)
				{
					reward_name = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Ranking1);
				}
				else if(rand_name == 1)
				{
					reward_name = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Ranking2);
				}
				else if(rand_name == 2)
				{
					reward_name = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Ranking3);
				}
				
				// Runs after the cooldown restart so the button has already switched to the timer
				// when the popup opens.
				UpdateRewardButtonState();
	            EventManager.Broadcast(LobbyManager.EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.GEM, GetRankRewardCount(), reward_name);
                EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.UpdatePlayerStatistics);
			}
		}
	}
	
	/// <summary>
	/// On world rows, the player's own row shows the claim button or the cooldown and other rows
	/// show their reward amount. On friend rows, only the info button shows, and never on the
	/// player's own row.
	/// </summary>
	void UpdateRewardButtonState() {
		if (kind == KIND.WORLD)
		{
			if (entry.PlayFabId == PlayFabManager.Instance.PlayFabId)
            {
                if (UserData.Instance.rank_reward_remain_time <= 0f)
                {
                    lb_my_reward.text = GetRankRewardCount().ToString();
                    btn_my_reward.SetActive(true);
                    reward_cooltime.SetActive(false);
                }
                else
                {
                    btn_my_reward.SetActive(false);
                    reward_cooltime.SetActive(true);
                    UpdateRemainTime();
                }
				
				reward.SetActive(false);
            }
            else
            {
                btn_my_reward.SetActive(false);
				reward_cooltime.SetActive(false);
				reward.SetActive(true);
                lb_reward.text = GetRankRewardCount().ToString();
            }
			
			btn_friends_info.SetActive(false);
		}
		else
        {
            btn_my_reward.SetActive(false);
			reward_cooltime.SetActive(false);
			reward.SetActive(false);

            if (entry.PlayFabId == PlayFabManager.Instance.PlayFabId) {

                btn_friends_info.SetActive(false);
            }
            else {
                btn_friends_info.SetActive(true);
            }
        }
	}
	
	void UpdateRemainTime() {
        if (entry == null) {
            return;
        }

		if (entry.PlayFabId == PlayFabManager.Instance.PlayFabId)
        {
			float remain_time = UserData.Instance.rank_reward_remain_time;
            System.TimeSpan current_time = Defines.GetRemainTime(remain_time);

			if (UserData.Instance.rank_reward_update) {
                // Above one hour the hours are shown too, e.g. 5400 seconds shows 01:30:00 and
                // 1800 shows 30:00.
                if (remain_time > 3600) {
                    lb_cooltime.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                        current_time.Hours, current_time.Minutes, current_time.Seconds);
                }
                else {
                    lb_cooltime.text = string.Format("{0:D2}:{1:D2}", current_time.Minutes, current_time.Seconds);
                }
				
				// When the countdown reaches zero while the timer is showing, the state refresh
				// brings the claim button back.
				if (remain_time <= 0 && !btn_my_reward.activeInHierarchy)
				{
					UpdateRewardButtonState();
				}
			}
			else {
				lb_cooltime.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Ranking_Refresh);	
            }
		}
	}
	
	int GetRankRewardCount() {
		// Rank is Position + 1 and is matched against inclusive ranges, e.g. position 9 is rank 10
		// and falls in a 4..10 range; a rank with no match gets 0.
		int rank = entry.Position + 1;
        WorldRankingRewardBase baseData = CSVData.WorldRankingRewardList.Find(
                            delegate(WorldRankingRewardBase WorldRankingRewardBase) {
                                return rank >= WorldRankingRewardBase.rank_range1 &&
                                        rank <= WorldRankingRewardBase.rank_range2;
                            }
                        );

        if (baseData == null) {
            return 0;
        }
        return baseData.reward_count;
    }
}
