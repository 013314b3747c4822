/*
 * Runs the lobby scene. Awake resets the time scale, registers event handlers, loads user data,
 * asks the server for the current time when logged in and sets the world texture. Start then shows
 * the intro popup on a first run, or runs a delayed start that opens either a level-up popup or
 * the lobby. OpenMenu shows at most one menu object at a time and records the current menu. Popups
 * are kept in OpenPopupList as a stack, and Escape or POPUP_LAST_CLOSE closes the newest one.
 * Update advances several UserData clocks every frame, and the quit and pause handlers save
 * UserData with a quit time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using PlayFab;
using PlayFab.ClientModels;

using CodeStage.AntiCheat.ObscuredTypes;

public class LobbyManager : MonoBehaviour
{
	/// <summary>
	/// Keys for EventManager. The payload of each one is fixed by the handler registered for it in
	/// AddListener: POPUP_OPEN carries a POPUP_LIST, POPUP_CLOSE an APopup, and POPUP_REWARD_ITEM a
	/// kind, a count and a message. RECOMING_TIME and MENU_BACKSPACE are only broadcast from here.
	/// </summary>
	public enum EVENT
	{
		POPUP_OPEN,
		POPUP_CLOSE,
		POPUP_LAST_CLOSE,
		MENU_OPEN,
		MENU_BACK,

		LOBBY_OPEN,
		LOBBY_START,

		TAG_FRIEND,
		POPUP_LUCKY_PICK,

		POPUP_REWARD_ITEM,
		POPUP_FAST_NOTICE,
		POPUP_FRIENDS_INFO,
		POPUP_PRIVACY,

		RECOMING_TIME,
		MENU_BACKSPACE,

		UPDATE_ACHIEVEMENT,
	};

	/// <summary>
	/// NONE matches no case in OpenMenu, so OpenMenu(NONE) hides every menu and opens none. SHOP
	/// and SHOP_GEM share menuShop and differ only in the tab that is opened.
	/// </summary>
	public enum MENU_LIST 
	{
		NONE,
		LOBBY, 
		PET,
		FRIENDS,
		ARTIFACT,
		SHOP,
		SHOP_GEM,
		LEVELUP,
		LEVELUP_REACT,
		LEVELUP_RESULT,
		RANKING,
	};

	/// <summary>
	/// Each value is mapped to a popup field in OpenPopup. A value with no case there, such as
	/// CLOUD_STORAGE, leaves the target null and opens nothing.
	/// </summary>
	public enum POPUP_LIST
	{
		BLANK,
		INTRO,
		OPTION,
		LANGUAGE,
		CLOUD_STORAGE,
		AUTO_START,
		LUCKY_PICK,
		LUCKY_PICK_GET,
		MY_INFO,
		FRIENDS_INFO,
		NAME_CHANGE,
		ADD_FRIEND,
		TAG_FRIEND,
		COUPON,
		REWARD_ITEM,
		FAST_NOTICE,
		LOBBY_START,
		GUIDE_RANKING,
		FASTAR_LEVELUP,
		PRIVACY,
	};

	public MenuLobby menuLobby;
	public MenuPet menuPet;
	public MenuArtifact menuArtifact;
	public MenuShop menuShop;
	public MenuLevelUp menuLevelUp;
	public MenuLevelUpReact menuLevelUpReact;
	public MenuLevelUpResult menuLevelUpResult;
	public MenuRanking menuRanking;
	public MenuFriends menuFriends;

	public PopupBlank popupBlank;
	public PopupIntro popupIntro;
	public PopupOption popupOption;
	public PopupLanguage popupLanguage;
	public PopupLobbyAuto popupLobbyAuto;
	public PopupLuckyPick popupLuckyPick;
	public PopupMyInfo popupMyInfo;
	public PopupFriendsInfo popupFriendsInfo;
	public PopupNameChange popupNameChange;
	public PopupAddFriend popupAddFriend;
	public PopupTagFriend popupTagFriend;
	public PopupCoupon popupCoupon;
	public PopupRewardItem popupRewardItem;
	public PopupFastNotice popupFastNotice;
	public PopupGuideRanking popupGuideRanking;
	public PopupLobbyStart popupLobbyStart;
	public PopupFastarLevelUp popupFastarLevelUp;
	public PopupPrivacy popupPrivacy;

	/// <summary>
	/// Receives the world image that SetWorld loads for the current world level. It may be left
	/// unassigned, because SetWorld checks it for null.
	/// </summary>
	public UITexture tex_world;

	/// <summary>
	/// Starts as NONE, the enum default. Because of that, the first OpenMenu(LOBBY) gets past the
	/// "same menu" check and calls Open.
	/// </summary>
	private MENU_LIST currentMenu;
	/// <summary>
	/// Ordered from oldest to newest, so the last entry is the topmost popup that Escape closes. A
	/// popup appears in it at most once.
	/// </summary>
	private List<APopup> OpenPopupList = new List<APopup>();

	void Awake()
	{
		// Time.timeScale is global and survives scene loads, so it is put back to normal speed
		// here along with the game's own copy.
		Time.timeScale = 1;
		Defines.timeScale = 1;

		if (Kiwi_Scene.Instance != null)
		{
			Kiwi_Scene.Instance.uiCamera.touchClickThreshold = 40;
			Kiwi_Scene.Instance.uiCamera.touchDragThreshold = 40;
		}

		// Handlers must be registered before CheckLogin runs. CheckLogin requests title data, and
		// its response is handled only through the GetTitleData listener.
		AddListener();

		OpenPopupList.Clear();

		KiwiDefines.lastMenu = MENU_LIST.LOBBY;

        // Popups marked isOverlap do not close other popups when they open, so these four can
        // stack on top of whatever is already showing.
        popupLanguage.isOverlap = true;
		popupNameChange.isOverlap = true;
        popupCoupon.isOverlap = true;
        popupRewardItem.isOverlap = true;

        // Loaded before the frame-rate choice, the login checks and SetWorld, all of which read
        // UserData.
        UserData.Instance.Load();

		if (UserData.Instance.isHighQuality)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 40;

		// The reply comes back through the CloudScript event to ResponseCloudScript. That handler
		// fills join_date and syncs server_time.
		if (PlayFabManager.Instance.IsLogin)
			PlayFabManager.Instance.RequestCloudScript("currentTime");

		CheckLogin();
		SetWorld();
    }

	/// <summary>
	/// Acts only on the "currentTime" reply. join_date is written once, on the first reply that
	/// finds it empty, and later replies leave it alone.
	/// </summary>
	private void ResponseCloudScript(string func_name, object func_result)
	{
		if (func_name == "currentTime")
		{
			if (string.IsNullOrEmpty(UserData.Instance.join_date))
				UserData.Instance.join_date = Defines.GetTimeNowUTC(PlayFabCenter.currentTime).ToString("MM/dd/yyyy H:mm:ss");

			SyncServerTime(PlayFabCenter.currentTime);
        }
	}

	/// <summary>
	/// Credits the time that passed on the server since the last stored server_time. For example,
	/// stored 1000 and server 1300 gives a gap of 300: RECOMING_TIME is broadcast with 300,
	/// rank_reward_remain_time drops by 300, total_time and reward_time rise by 300, and 1300 is
	/// stored. A stored zero is first set to the server value, so the first sync credits nothing. A
	/// server time at or below the stored one changes nothing.
	/// </summary>
	private void SyncServerTime(double serverTime)
	{
		if (UserData.Instance.server_time == 0)
			UserData.Instance.server_time = serverTime;

		if (UserData.Instance.server_time < serverTime)
		{
			double time = serverTime - UserData.Instance.server_time;

			EventManager.Broadcast(EVENT.RECOMING_TIME, time);

			UserData.Instance.rank_reward_remain_time -= (float)time;
			UserData.Instance.server_time = serverTime;

			UserData.Instance.total_time += time;
			UserData.Instance.reward_time += time;
        }
	}

	private void SetWorld()
	{
		// For world_level 3 this gives "Images/World/FASTAR_3". If no such resource exists,
		// Resources.Load returns null and the texture is cleared.
		string path = string.Format("Images/World/FASTAR_{0}", UserData.Instance.world_level);
		if (tex_world != null) 
		{
			tex_world.mainTexture = Resources.Load<Texture2D>(path);
        }
	}

	/// <summary>
	/// Runs the post-login steps at scene start for a player who is already logged in. Logins that
	/// happen later reach PlayfabLoginResult through the LoginResult event instead.
	/// </summary>
	private void CheckLogin()
	{
		if (PlayFabManager.Instance.IsLogin)
		{
			PlayfabLoginResult();

			if (Kiwi_Common.Instance.IsPlatformLogin())
				UpdateAchievementAll();

			if (KiwiAOS_Igaworks.isLogin == false)
				EventManager.Broadcast(KiwiAOS_Igaworks.EVENT.SetOfferwall);
		}
	}

	#region Popup

	/// <summary>
	/// Takes an object only so that it fits the YesFunction callback of a NoticePopup.
	/// </summary>
	private void GoTitle(object obj)
	{
		KiwiDefines.Go(Kiwi_Scene.SceneName.SceneTitle);
	}

	#endregion

	private void AddListener()
	{
		EventManager.AddListener<POPUP_LIST>(EVENT.POPUP_OPEN, OpenPopup);
		EventManager.AddListener<APopup>(EVENT.POPUP_CLOSE, ClosePopup);
		EventManager.AddListener(EVENT.POPUP_LAST_CLOSE, CloseLastPopup);
		EventManager.AddListener<MENU_LIST>(EVENT.MENU_OPEN, OpenMenu);
		EventManager.AddListener(EVENT.MENU_BACK, BackMenu);

		EventManager.AddListener(EVENT.LOBBY_OPEN, OpenLobby);
		EventManager.AddListener(EVENT.LOBBY_START, StartLobby);

		EventManager.AddListener<LuckyPickBase>(EVENT.POPUP_LUCKY_PICK, OpenPopupLuckyPick);
		EventManager.AddListener<PopupRewardItem.KIND, int, string>(EVENT.POPUP_REWARD_ITEM, OpenPopupRewardItem);
		EventManager.AddListener<string>(EVENT.POPUP_FAST_NOTICE, OpenPopupFastNotice);
		EventManager.AddListener<SaveData>(EVENT.POPUP_FRIENDS_INFO, OpenPopupFriendsInfo);
		EventManager.AddListener<string>(EVENT.TAG_FRIEND, OpenPopupTagFriend);
		EventManager.AddListener<MENU_LIST>(EVENT.POPUP_PRIVACY, OpenPopupPrivacy);

		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.LoginResult, PlayfabLoginResult);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetTitleData, ResponseTitleDataList);
		EventManager.AddListener<string, object>(PlayFabManager.RESPONSE_EVENT.CloudScript, ResponseCloudScript);

		EventManager.AddListener<string, int>(KiwiAOS_Igaworks.EVENT.ResponseReward, ResponseIgaworksReward);

		EventManager.AddListener<string>(Kiwi_Common.EVENT.PurchaseItemResult, PurchaseItemResult);

        EventManager.AddListener(EVENT.UPDATE_ACHIEVEMENT, UpdateAchievementAll);

		// Registered by string name rather than enum. AskQuit and CancelQuit work as a pair around
		// a quit prompt.
		EventManager.AddListener("AskQuit", AskQuit);
		EventManager.AddListener("CancelQuit", CancelQuit);
	}

	/// <summary>
	/// Broadcasts Promotion.EVENT.OPEN, adds a notification, then saves with the current quit time,
	/// so the data is stored before the app may close.
	/// </summary>
	private void AskQuit()
	{
		EventManager.Broadcast(Promotion.EVENT.OPEN);

		KiwiDefines.AddNotification();

		UserData.Instance.quit_time = Defines.GetTimeNow();
		UserData.Instance.Save("ApplicationQuit", true);
	}

	private void CancelQuit()
	{
		EventManager.Broadcast(Promotion.EVENT.CLOSE);

		Kiwi_Common.Instance.CancelAllLocalNotifications();
	}

	/// <summary>
	/// Looks up the purchased gem-shop entry by comparing each entry's SKU with the one that was
	/// reported.
	/// </summary>
	private void PurchaseItemResult(string SKU)
	{
		ShopGemBase item = UserData.Instance.shopGemList.Find((ShopGemBase ShopGemBase) => { return ShopGemBase.GetSKU() == SKU; });
		GetRewardItem(item);
	}

	/// <summary>
	/// Applies a purchase and shows its reward popup through the POPUP_REWARD_ITEM event. Kinds
	/// without a case do nothing.
	/// </summary>
	private void GetRewardItem(ShopGemBase item)
	{
		string msg = string.Empty;

		switch(item.kind)
		{
		case ShopGemBase.KIND.CASH:
			{
				UserData.Instance.isPurchase = true;

				// The int overload of Random.Range excludes the upper bound, so rand is between 0
				// and 3 and one of the four messages is always picked.
				int rand = UnityEngine.Random.Range(0, 4);
				if (rand == 0)
					msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Purchase1);
				else if (rand == 1)
					msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Purchase2);
				else if (rand == 2)
					msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Purchase3);
				else if (rand == 3)
					msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Purchase4);

				EventManager.Broadcast(EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.GEM, item.gem, msg);
			}
			break;

		case ShopGemBase.KIND.BANNER:
			{
				// The banner is removed even on a repeat purchase. When isNoBanner is already set,
				// the method returns before the item refresh and the popup, so a duplicate shows
				// nothing.
				EventManager.Broadcast(Kiwi_Admob.EVENT.RemoveBanner);

				UserData.Instance.isPurchase = true;

				if (UserData.Instance.isNoBanner == true)
					return;

				UserData.Instance.isNoBanner = true;
				EventManager.Broadcast(ShopGemItem.EVENT.UPDATE_ITEM);

				msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_Purchase1);
				// A count of 0 is passed because this purchase removes the banner rather than
				// granting gems.
				EventManager.Broadcast(EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.GEM, 0, msg);
			}
			break;

		case ShopGemBase.KIND.FB_LIKE:
			{
				UserData.Instance.isFBLike = true;

				EventManager.Broadcast(AlarmUI.EVENT.UPDATE);
				EventManager.Broadcast(ShopGemItem.EVENT.UPDATE_ITEM);

				msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_LikeIt);
				EventManager.Broadcast(EVENT.POPUP_REWARD_ITEM, PopupRewardItem.KIND.GEM, item.gem, msg);
			}
			break;
		}
	}

	/// <summary>
	/// The menu is stored on the popup before OpenPopup, so it is already set when the popup opens.
	/// </summary>
	private void OpenPopupPrivacy(MENU_LIST menu)
	{
		popupPrivacy.menu = menu;
		OpenPopup(POPUP_LIST.PRIVACY);
	}

	/// <summary>
	/// These wrappers open the popup first and then give it its data. If OpenPopup returns early
	/// for a banned player, the data is still set on the popup.
	/// </summary>
	private void OpenPopupTagFriend(string playfabId)
	{
		OpenPopup(POPUP_LIST.TAG_FRIEND);
		popupTagFriend.SetID(playfabId);
	}

	private void OpenPopupLuckyPick(LuckyPickBase lucky_item)
	{
		OpenPopup(POPUP_LIST.LUCKY_PICK);
		popupLuckyPick.SetItem(lucky_item);
	}

	private void OpenPopupRewardItem(PopupRewardItem.KIND kind, int reward_count, string msg)
	{
		OpenPopup(POPUP_LIST.REWARD_ITEM);
		popupRewardItem.OnReward(kind, reward_count, msg);
	}

	private void OpenPopupFastNotice(string msg)
	{
		OpenPopup(POPUP_LIST.FAST_NOTICE);
		popupFastNotice.SetNotice(msg);
	}

	private void OpenPopupFriendsInfo(SaveData data)
	{
		OpenPopup(POPUP_LIST.FRIENDS_INFO);
		popupFriendsInfo.SetUser(data);
	}

	/// <summary>
	/// reward_key works as a once-only marker in ObscuredPrefs. A key that was already stored is
	/// ignored, so a repeated reward delivery grants no second popup. This calls
	/// OpenPopupRewardItem directly rather than broadcasting an event.
	/// </summary>
	private void ResponseIgaworksReward(string reward_key, int reward)
	{
		if (ObscuredPrefs.HasKey(reward_key))
			return;

		ObscuredPrefs.SetInt(reward_key, reward);

        string msg = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_RewardItem_FreeGems);
		OpenPopupRewardItem(PopupRewardItem.KIND.GEM, reward, msg);
	}

	/// <summary>
	/// Reached both from CheckLogin and from the LoginResult event, so it checks the login state
	/// again before making any request.
	/// </summary>
	private void PlayfabLoginResult()
    {
		if (!PlayFabManager.Instance.IsLogin)
			return;

        // The title data reply is handled by ResponseTitleDataList through the GetTitleData
        // listener.
        PlayFabManager.Instance.RequestGetTitleData(null);
        PlayFabManager.Instance.RequestGetTitleNews(100);

		if (Application.platform == RuntimePlatform.Android)
		{
			if (!string.IsNullOrEmpty(SA_Singleton<GooglePlayManager>.instance.currentAccount))
			{
                UserData.Instance.account = SA_Singleton<GooglePlayManager>.instance.currentAccount;
			}
		}
    }

	/// <summary>
	/// Shows every title news item, except when an auto start is pending or the intro has not been
	/// completed yet.
	/// </summary>
	private void ShowTitleNews()
	{
		if (PlayFabCenter.titleNewsList == null)
			return;

		if (IsAuto())
			return;

		if (!UserData.Instance.isShowIntro)
			return;

		foreach (TitleNewsItem item in PlayFabCenter.titleNewsList)
		{
            KiwiDefines.ShowTitleNews(item);
		}
	}

	/// <summary>
	/// Reads the optional keys from the title data; any key that is absent is skipped. Their order
	/// matters: the AppleReviewVersion step runs last and can switch off the coupon that the Coupon
	/// step switched on.
	/// </summary>
	private void ResponseTitleDataList()
	{
		Dictionary<string, string> data = PlayFabCenter.titleDataList;

		float version_client = Kiwi_Common.Instance.client_version;

		if (data.ContainsKey("Video"))
		{
			ServerData.SetVideo(data["Video"]);
		}

		if (data.ContainsKey("Coupon"))
		{
			KiwiDefines.isActiveCoupon = true;
			ServerData.SetCoupon(data["Coupon"]);
		}

		if (data.ContainsKey("Version"))
		{
			ServerData.version = CSVData.ObjectToFloat(data["Version"]);
			// If the server version is newer than the client, a confirm popup appears whose yes
			// button sends the player to the title scene.
			if (ServerData.version > version_client)
			{				
				KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_TitleNews_Update))
					.YesFunction = GoTitle;
			}
		}

        if (data.ContainsKey("BanList"))
        {
			ServerData.SetBanList(data["BanList"]);
            // Sets isBan when this player's id is in the list. From then on, IsPlayerBan blocks
            // every OpenMenu and OpenPopup call.
            if (ServerData.ban_list.playFabIds.Contains(PlayFabManager.Instance.PlayFabId))
			{
                UserData.Instance.isBan = true;
            }
        }

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (data.ContainsKey("AppleReviewVersion"))
			{
				float apple_review_version = CSVData.ObjectToFloat(data["AppleReviewVersion"]);
				// On iPhone, when the client version equals the review version, coupons are turned
				// off even if Coupon was present.
				if (apple_review_version == version_client)
				{
					KiwiDefines.isActiveCoupon = false;
				}
			}
		}
    }

	/// <summary>
	/// Chooses a track and offset from the world level. Levels outside 1 to 6 keep the starting
	/// values, FASTAR1 with offset 0, while level 1 itself uses offset -1. Nothing restarts if the
	/// chosen clip is already playing.
	/// </summary>
	private void PlayMusic()
	{
		string clip_name = "FASTAR1";
        float offset = 0f;

        switch ((int)UserData.Instance.world_level)
        {
            case 1:
                {
					clip_name = "FASTAR1";
                    offset = -1f;
                }
                break;
            case 2:
                {
					clip_name = "FASTAR2";
					offset = 0f;
                }
                break;
            case 3:
                {
					clip_name = "FASTAR3";
					offset = -2f;
                }
                break;
            case 4:
                {
					clip_name = "FASTAR4";
					offset = 0;
                }
                break;
            case 5:
                {
					clip_name = "FASTAR5";
					offset = -2f;
                }
                break;
            case 6:
                {
					clip_name = "FASTAR6";
					offset = 0f;
                }
                break;
        }

		if (AudioController.IsPlaying(clip_name))
			return;

		KiwiDefines.PlayMusic(clip_name, offset);
		KiwiDefines.SetVolumeMusic(KiwiDefines.isBGM);
	}

	private void Test()
	{
		
	}

	/// <summary>
	/// Sends every achievement whose threshold is met, each one checked on its own, and sends them
	/// again on every call. For example, world_level 4 sends start, first growth, growth_3 and
	/// growth_4.
	/// </summary>
	private void UpdateAchievementAll()
	{
		if (!Kiwi_Common.Instance.IsPlatformLogin())
			return;

		if (UserData.Instance.bestcombo >= 100)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_100_combo);

        if (UserData.Instance.bestcombo >= 1000)
            EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_combo_1000);

		if (UserData.Instance.bestscore >= 1000000)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_scores_1000000);

		if (UserData.Instance.artifactList.Count >= 10)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_10_artifacts);

		if (UserData.Instance.artifactList.Count >= 1)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_artifacts);

		if (UserData.Instance.world_level >= 1)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_start_of_fastar);

		if (UserData.Instance.world_level >= 2)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_fastar_growth);

		if (UserData.Instance.world_level >= 3)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_3);

        if (UserData.Instance.world_level >= 4)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_4);

        if (UserData.Instance.world_level >= 5)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_5);

        if (UserData.Instance.world_level >= 6)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_fastar_growth_6);

		if (PlayFabCenter.friendsList != null)
		{
			if (PlayFabCenter.friendsList.Count >= 1)
				EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_first_friend);

			if (PlayFabCenter.friendsList.Count >= 100)
				EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_100_friends);
		}

		// The test is strictly greater than, so a grow score of exactly 100 does not qualify.
		if (UserData.Instance.GetGrowScore() > 100)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_growth_score_100);

        if (UserData.Instance.play_time >= 3600)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_play_1_hour);

		if (UserData.Instance.pet1Level + UserData.Instance.pet2Level + UserData.Instance.pet3Level + UserData.Instance.pet4Level > 0)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_pet_summon);

		// The lower bound of 1 excludes a bestrank of 0 or less.
		if (UserData.Instance.bestrank <= 100 && UserData.Instance.bestrank >= 1)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_top_100);

		if (UserData.Instance.bestrank == 1)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_the_first_top_1);

		if (UserData.Instance.isChangeName)
			EventManager.Broadcast(Kiwi_Common.EVENT.UpdateAchievements, Kiwi_Common.ACHIEVEMENT_KIND.achievement_beautiful_name);
    }

	// Use this for initialization
	void Start ()
	{		
		// Gives the world effect the saved level before either start path runs.
		EventManager.Broadcast<int>(WorldLevelEffect.EVENT.CHANGE_LEVEL, UserData.Instance.world_level);

		// On a first run (intro not shown yet) all menus are hidden and the intro popup opens. The
		// banner is set only on the other path.
		if (UserData.Instance.isShowIntro == false)
		{
			OpenMenu(MENU_LIST.NONE);
			OpenPopup(POPUP_LIST.INTRO);

			PlayMusic();
		}
		else
		{
			StartCoroutine(IE_Start());
			SetBanner();
		}
	}

	/// <summary>
	/// Blocks touch for one second before choosing the next step.
	/// </summary>
	IEnumerator IE_Start()
	{
		KiwiDefines.SetTouch(false);
		yield return new WaitForSeconds(1.0f);
		KiwiDefines.SetTouch(true);

		int level = UserData.Instance.world_level;
        WorldBase data = CSVData.GetWorldBase(level);
		
		// Example: NextExp 500 with world_exp 500 opens the level-up popup. At 499 the lobby
		// starts instead.
		if (data.NextExp <= UserData.Instance.world_exp)
			OpenPopup(POPUP_LIST.FASTAR_LEVELUP);
		else
			StartLobby();
	}

	/// <summary>
	/// While banned, every call shows a ban popup whose yes button goes to the title scene. The
	/// flag is returned so callers can stop.
	/// </summary>
	private bool IsPlayerBan()
	{
		if (UserData.Instance.isBan)
		{			
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Player_Ban))
				.YesFunction = GoTitle;
		}

		return UserData.Instance.isBan;
	}

	private void OpenLobby()
	{
		OpenMenu(MENU_LIST.LOBBY);
	}

	/// <summary>
	/// Order: start the music, show the lobby menu, finish a first-run intro, then run the delayed
	/// checks.
	/// </summary>
	private void StartLobby()
	{
		PlayMusic();

		OpenMenu(MENU_LIST.LOBBY);

		ShowIntro();

		StartCoroutine(IE_StartDelay());
	}

	/// <summary>
	/// Runs only on the first completion of the intro. It clears the auto, booster and X5 toggles,
	/// marks the intro as shown and saves. The name change popup is offered only to a player who is
	/// logged in to the platform.
	/// </summary>
	private void ShowIntro()
	{
		if (UserData.Instance.isShowIntro == false)
		{
			UserData.Instance.isToggleAuto = false;
			UserData.Instance.isToggleBooster = false;
			UserData.Instance.isToggleX5 = false;

			UserData.Instance.isShowIntro = true;
			UserData.Instance.Save("Intro Complete", true);

			if (PlayFabManager.Instance.IsLoginPlatform)
				OpenPopup(POPUP_LIST.NAME_CHANGE);
		}
	}

	IEnumerator IE_StartDelay()
	{
		KiwiDefines.SetTouch(false);
		yield return new WaitForSeconds(1.0f);
		KiwiDefines.SetTouch(true);

		// With an auto start pending, only the auto-start popup opens. Otherwise the auto toggle
		// is cleared and the news and CheckPoint steps run.
		if (IsAuto())
		{
			OpenPopup(POPUP_LIST.AUTO_START);
		}
		else
		{
			UserData.Instance.isToggleAuto = false;

			ShowTitleNews();

			EventManager.Broadcast(KiwiAOS_Igaworks.EVENT.CheckPoint);
		}
	}

	/// <summary>
	/// An owned no-banner purchase always removes the banner. Otherwise the banner is refreshed
	/// only once fairyLevel reaches 5.
	/// </summary>
	private void SetBanner()
	{
		if (UserData.Instance.isNoBanner)
			EventManager.Broadcast(Kiwi_Admob.EVENT.RemoveBanner);
		else
		{
			if (UserData.Instance.fairyLevel < 5)
				return;

			EventManager.Broadcast(Kiwi_Admob.EVENT.RefreshBanner);
        }
    }

	private bool IsAuto()
	{		
		// Needs the toggle to be on and at least one auto item.
		return (UserData.Instance.isToggleAuto && UserData.Instance.item_auto > 0);
	}

	private void BackMenu()
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
		OpenMenu(KiwiDefines.lastMenu);
	}

	// Update is called once per frame
	void Update ()
	{
		PlayTime();

		CheckQuit();
	}

	/// <summary>
	/// Unity reports the Android back button as KeyCode.Escape. Nothing happens while loading,
	/// during an effect or while a notice popup is showing. Otherwise Escape closes the top popup
	/// if there is one, and else steps back a menu when backspaceMenu allows it.
	/// </summary>
	void CheckQuit()
	{
		if (!KiwiDefines.HaveManager())
			return;

		if (!Kiwi_Scene.Instance.isLoaded)
			return;

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (LoadingUI.isActive)
				return;

			if (KiwiDefines.isEffect)
				return;

			if (NoticePopup.Instance.isActive)
				return;

			if (OpenPopupList.Count > 0)
			{
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

				CloseLastPopup();
				return;
			}

			if (KiwiDefines.backspaceMenu)
			{
				KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuButton);
				EventManager.Broadcast(EVENT.MENU_BACKSPACE);

				CloseLastMenu();
			}
		}
	}

	/// <summary>
	/// Example: in SHOP with lastMenu PET (SHOP never updates lastMenu), Escape returns to PET.
	/// When already in PET, which equals lastMenu, Escape goes to the lobby. In the lobby it does
	/// nothing.
	/// </summary>
	private void CloseLastMenu()
	{
		if (currentMenu == MENU_LIST.LOBBY)
			return;

		if (currentMenu == KiwiDefines.lastMenu) 
		{
			OpenMenu(MENU_LIST.LOBBY);
		} else 
		{
			OpenMenu(KiwiDefines.lastMenu);
		}
	}

	/// <summary>
	/// Uses unscaled time so these clocks keep running when Time.timeScale is 0. server_time
	/// advances only after a first sync has made it non-zero. The rank reward countdown runs only
	/// while it is positive and rank_reward_update is set.
	/// </summary>
	void PlayTime()
	{
		if (UserData.Instance.server_time != 0)
			UserData.Instance.server_time += Time.unscaledDeltaTime;

		UserData.Instance.play_time += Time.unscaledDeltaTime;

		UserData.Instance.total_time += Time.unscaledDeltaTime;
		UserData.Instance.reward_time += Time.unscaledDeltaTime;

		if (UserData.Instance.rank_reward_remain_time > 0 
			&& UserData.Instance.rank_reward_update)
			UserData.Instance.rank_reward_remain_time -= Time.unscaledDeltaTime;
	}

	void OnApplicationQuit()
	{
		UserData.Instance.quit_time = Defines.GetTimeNow();
        UserData.Instance.Save("OnApplicationQuit", true);
	}

	/// <summary>
	/// On pause it adds a notification and saves with the quit time. On resume it cancels local
	/// notifications, after checking that Kiwi_Common exists.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{        
		if (isPause == true)
		{
			KiwiDefines.AddNotification();

			UserData.Instance.quit_time = Defines.GetTimeNow();
            UserData.Instance.Save("Lobby OnApplicationPause", true);
		}
		else
		{
			if (Kiwi_Common.Instance != null)
				Kiwi_Common.Instance.CancelAllLocalNotifications();
		}
	}

    /// <summary>
    /// Visibility is applied before the "same menu" check, so asking for the current menu again
    /// reshows it without calling Open a second time.
    /// </summary>
    void OpenMenu(MENU_LIST menu)
    {
		if (IsPlayerBan())
			return;

		menuLobby.gameObject.SetActive(menu == MENU_LIST.LOBBY);
		menuPet.gameObject.SetActive(menu == MENU_LIST.PET);
		menuFriends.gameObject.SetActive(menu == MENU_LIST.FRIENDS);
		menuArtifact.gameObject.SetActive(menu == MENU_LIST.ARTIFACT);
		menuShop.gameObject.SetActive(menu == MENU_LIST.SHOP || menu == MENU_LIST.SHOP_GEM);
		menuLevelUp.gameObject.SetActive(menu == MENU_LIST.LEVELUP);
		menuLevelUpResult.gameObject.SetActive(menu == MENU_LIST.LEVELUP_RESULT);
		menuLevelUpReact.gameObject.SetActive(menu == MENU_LIST.LEVELUP_REACT);
        menuRanking.gameObject.SetActive(menu == MENU_LIST.RANKING);

		if (currentMenu == menu)
			return;

		// Back navigation is allowed by default. Only LOBBY and LEVELUP_REACT turn it off.
		KiwiDefines.backspaceMenu = true;

		switch(menu)
		{
			case MENU_LIST.LOBBY:
			{
				menuLobby.Open();
				// Only LOBBY, PET, ARTIFACT, RANKING and FRIENDS update lastMenu. Shop and
				// level-up menus therefore return to whichever of these was open before them.
				KiwiDefines.lastMenu = menu;

				KiwiDefines.backspaceMenu = false;
			}
			break;

		case MENU_LIST.PET:
			{
				menuPet.Open();
				KiwiDefines.lastMenu = menu;
			}
			break;

		case MENU_LIST.ARTIFACT:
			{
				menuArtifact.Open();
				KiwiDefines.lastMenu = menu;
			}
			break;

        case MENU_LIST.RANKING:
            {
                menuRanking.Open();
                KiwiDefines.lastMenu = menu;
            }
            break;

        case MENU_LIST.FRIENDS:
            {
                menuFriends.Open();
                KiwiDefines.lastMenu = menu;
            }
            break;

		case MENU_LIST.SHOP:
			menuShop.Open();
			menuShop.OpenTab(MenuShop.TAB.ITEM);
			break;

		case MENU_LIST.SHOP_GEM:
			menuShop.Open();
			menuShop.OpenTab(MenuShop.TAB.GEM);
			break;

		case MENU_LIST.LEVELUP:
			menuLevelUp.Open();
			break;

		case MENU_LIST.LEVELUP_REACT:
			{
				menuLevelUpReact.Open();

                KiwiDefines.backspaceMenu = false;
			}
			break;

		case MENU_LIST.LEVELUP_RESULT:
			{
				menuLevelUpResult.Open();
			}
			break;
		}

		currentMenu = menu;
    }

    /// <summary>
    /// Opens the popup, lowers the music to 0.7 and pushes the popup onto OpenPopupList.
    /// </summary>
    public void OpenPopup(POPUP_LIST popup)
    {
		if (IsPlayerBan())
			return;
		
		APopup target = null;

        switch(popup)
        {
            case POPUP_LIST.BLANK:
                target = popupBlank;
                break;

            case POPUP_LIST.OPTION:
                target = popupOption;
                break;

            case POPUP_LIST.LANGUAGE:
                target = popupLanguage;
                break;

            case POPUP_LIST.AUTO_START:
                target = popupLobbyAuto;
                break;

            case POPUP_LIST.INTRO:
                target = popupIntro;
                break;

            case POPUP_LIST.MY_INFO:
                target = popupMyInfo;
                break;

            case POPUP_LIST.FRIENDS_INFO:
                target = popupFriendsInfo;
                break;

            case POPUP_LIST.NAME_CHANGE:
                target = popupNameChange;
                break;

            case POPUP_LIST.ADD_FRIEND:
                target = popupAddFriend;
                break;

            case POPUP_LIST.TAG_FRIEND:
                target = popupTagFriend;
                break;

            case POPUP_LIST.COUPON:
                target = popupCoupon;
                break;

            case POPUP_LIST.LUCKY_PICK:
                target = popupLuckyPick;
                break;

            case POPUP_LIST.REWARD_ITEM:
                target = popupRewardItem;
                break;

            case POPUP_LIST.LOBBY_START:
                target = popupLobbyStart;
                break;

            case POPUP_LIST.GUIDE_RANKING:
                target = popupGuideRanking;
                break;

            case POPUP_LIST.FASTAR_LEVELUP:
                target = popupFastarLevelUp;
                break;

            case POPUP_LIST.PRIVACY:
                target = popupPrivacy;
                    break;

            case POPUP_LIST.FAST_NOTICE:
                target = popupFastNotice;
                    break;
        }

		if (target == null)
			return;

		KiwiDefines.backspacePopup = true;

        target.Open();

		KiwiDefines.SetVolumeMusic(0.7f);

        // A popup without isOverlap closes every other open popup that is neither overlap nor
        // locked. The target itself is taken out of that set, so reopening an open popup does not
        // close it.
        if (!target.isOverlap)
		{
			List<APopup> popup_list = OpenPopupList.FindAll((APopup APopup) =>
			{
				return !APopup.isOverlap && !APopup.isLock;
			});

			if (popup_list != null)
			{				
				popup_list.Remove(target);
				for (int i = 0; i < popup_list.Count; ++i)
				{
					popup_list[i].Close();
					OpenPopupList.Remove(popup_list[i]);
				}
			}
		}

		// Prevents duplicate entries when a popup that is already open is opened again.
		if (!OpenPopupList.Contains(target))
			OpenPopupList.Add(target);
    }

	/// <summary>
	/// Closes the newest popup, which is the one the stack treats as topmost.
	/// </summary>
	private void CloseLastPopup()
	{
		if (OpenPopupList.Count == 0)
			return;

		int lastIndex = OpenPopupList.Count - 1;
		ClosePopup(OpenPopupList[lastIndex]);
	}

	/// <summary>
	/// Does nothing for a popup that is not in the list. A locked popup stays open and stays in the
	/// list, so the list remains non-empty.
	/// </summary>
	public void ClosePopup(APopup popup)
	{	
		if (OpenPopupList.Count == 0)
			return;

		APopup target = OpenPopupList.Find((APopup APopup) =>
		{
			return APopup == popup;
		});
		
		if (target == null)
			return;

		if (!target.isLock)
 	    {
			target.Close();
			OpenPopupList.Remove(target);
		}

        // Only when the last popup is gone is back-key popup handling cleared and the music
        // returned to full volume.
        if (OpenPopupList.Count == 0)
		{
			KiwiDefines.backspacePopup = false;			
            KiwiDefines.SetVolumeMusic(1.0f);
        }
    }
}
