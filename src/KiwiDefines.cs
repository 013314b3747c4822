/*
 * Holds app-wide static helpers and flags that scenes and popups share. These cover sound on/off
 * settings kept in ObscuredPrefs and applied to AudioController categories, sound and music
 * playback wrappers, localization lookups keyed by enum names, title-news popups and local
 * notification scheduling. Many helpers first check that their singleton (Kiwi_Scene, NoticePopup,
 * AudioController) exists and otherwise quietly do nothing, so calls made before those objects
 * exist are dropped. Static state such as banner_height is written elsewhere: Kiwi_Admob sets it
 * and SetAnchorBanner reads it.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using UnityEngine.SceneManagement;

using CodeStage.AntiCheat.ObscuredTypes;
using PlayFab.ClientModels;
using JsonFx.Json;

public class KiwiDefines
{
	public const string packageName = "me.dalralia.fastar";
	public const string storeURL = "market://details?id=me.dalralia.fastar";
	public const string moreGameURL = "https://play.google.com/store/apps/dev?id=0000000000000000000";
	public const string facebookURL = "https://www.facebook.com/dalralia.games";
	public const string navercafeURL = "http://cafe.naver.com/dalraliagame.cafe";

	/// <summary>
	/// 86400 is 24 × 60 × 60. ObscuredFloat keeps the value masked in memory.
	/// </summary>
	public static ObscuredFloat rank_reward_remain_time = 86400f;
	public static LobbyManager.MENU_LIST lastMenu = LobbyManager.MENU_LIST.LOBBY;
	public static bool is_touch = false;
	public static string TopScore = "TopScore";

	public static bool backspacePopup { get; set; }
	public static bool backspaceMenu { get; set; }
	public static bool isEffect { get; set; }
	public static bool isNeedUpdate { get; set; }
	public static bool isActiveCoupon { get; set; }
	public static bool isPopup { get; set; }
	public static bool is_hacking { get; set; }
	public static int banner_height { get; set; }

	public static void ShareFB()
	{
		Application.OpenURL("http://www.facebook.com/sharer/sharer.php?"+"u=https://play.google.com/store/apps/details?id=me.dalralia.fastar");
	}

	public static bool HaveManager()
	{
		if (Kiwi_Scene.Instance != null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The request is silently ignored when no Kiwi_Scene instance exists.
	/// </summary>
	public static void Go(Kiwi_Scene.SceneName scene_name)
	{
		if (Kiwi_Scene.Instance == null)
		{
			return;
		}

		Kiwi_Scene.Instance.Go(scene_name);
	}

	/// <summary>
	/// Updates both the scene's IsTouch and the static is_touch; without a Kiwi_Scene instance
	/// neither one changes.
	/// </summary>
	public static void SetTouch(bool active)
	{
		if (Kiwi_Scene.Instance == null)
		{
			return;
		}

		Kiwi_Scene.Instance.IsTouch = active;
		is_touch = active;
	}

	/// <summary>
	/// Returns null when no NoticePopup instance exists, so callers must check the result before
	/// setting callbacks on it, as ShowTitleNews does.
	/// </summary>
	public static NoticeInfo Popup(NoticePopup.TYPE type, string msg)
	{
		if (NoticePopup.Instance == null)
		{
			return null;
		}

		return NoticePopup.Instance.Open(type, msg);
	}

	/// <summary>
	/// Only Android and iOS players count; the editor and desktop builds return false.
	/// </summary>
	public static bool isMobile()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return true;
		}

		return false;
	}

	public static void SetAnchorBanner(UIAnchor anchor)
	{
		// banner_height is 0 whenever Kiwi_Admob has no shown banner, which leaves the offset at
		// zero.
		anchor.pixelOffset = new Vector2(0f, -banner_height);	// 배너 높이만큼 밀기.
		anchor.enabled = true;
	}

	public enum BannerAnchor { TOP, BOTTOM }
	public static BannerAnchor banner_anchor = BannerAnchor.TOP;

	/// <summary>
	/// Member names are used via ToString both as preference keys and as AudioController category
	/// names, so renaming one changes the stored key.
	/// </summary>
	public enum PREFS_NAME { BGM, SFX, SAVE }

	/// <summary>
	/// Stored as an int that doubles as a volume multiplier; a missing key is first written as 1,
	/// so a fresh install starts with music on.
	/// </summary>
	public static int isBGM
	{
		get
		{
			// 사운드 출력여부
			if (ObscuredPrefs.HasKey(PREFS_NAME.BGM.ToString()) == false)
			{
				ObscuredPrefs.SetInt(PREFS_NAME.BGM.ToString(), 1);	// 기본적으로 출력.
			}

			return ObscuredPrefs.GetInt(PREFS_NAME.BGM.ToString());
		}
		set
		{
			ObscuredPrefs.SetInt(PREFS_NAME.BGM.ToString(), value);
		}
	}

	public static void SetVolumeMusic(float vol)
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		// With isBGM 0 the category is muted whatever vol is; with isBGM 1 and vol 0.5 the volume
		// is 0.5.
		float volume = isBGM * vol;
		AudioController.SetCategoryVolume(PREFS_NAME.BGM.ToString(), volume);
	}

	public static int isSFX
	{
		get
		{
				// 사운드 출력여부
				if(ObscuredPrefs.HasKey(PREFS_NAME.SFX.ToString()) == false)
				{
					ObscuredPrefs.SetInt(PREFS_NAME.SFX.ToString(), 1);	// 기본적으로 출력.
				}

				return ObscuredPrefs.GetInt(PREFS_NAME.SFX.ToString());
		}
		set
		{
			ObscuredPrefs.SetInt(PREFS_NAME.SFX.ToString(), value);

			// Passes the stored flag itself as vol, so the category volume becomes value × value:
			// 1 gives 1 and 0 gives 0.
			SetVolumeSFX(value);
		}
	}

	public static void SetVolumeSFX(float vol)
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.SetCategoryVolume(PREFS_NAME.SFX.ToString(), isSFX * vol);
	}

	/// <summary>
	/// These names must match AudioController item names, since the overloads below pass
	/// name.ToString().
	/// </summary>
	public enum SFX_NAME
	{
		Button, Button2, MenuButton, FeverStart, FeverEnd, BestScore,
		Gem, UseGem, BuyItem, NoteStar, NoteHeal, NoteDoubleStar, Cancel,
		LevelUpReact, LevelUpSuccess, LevelUpFail, GameEnd,
		NotePoison, NoteCloud, RebirthCount, Artifact, X5, Score,
		Rullet,LobbyStart, GameStart, Rebirth, RulletReward, RulletTouch,
		LuckyPick, LuckyPick100, WorldLevelUp, SAVE, RewardItemAlarm, LuckyPickAlarm, FairyTouch
	}

	public static void PlaySFX(string soundname)
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.Play(soundname);
	}

	public static void PlaySFX (string soundname, float pitch)
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		// Writes the shift into the item's first sub-item before playing, rather than onto the
		// single playing object as PlaySFX_Pitch does; the item needs at least one sub-item.
		AudioController.GetAudioItem(soundname).subItems[0].PitchShift = pitch;
		AudioController.Play(soundname);
	}

	public static void PlaySFX (SFX_NAME name, float pitch)
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.GetAudioItem(name.ToString()).subItems[0].PitchShift = pitch;
		AudioController.Play(name.ToString());
	}

	public static void PlaySFX(SFX_NAME name)
	{
		PlaySFX(name.ToString());
	}

	public static void PlaySFX_Pitch (string soundname, float pitch)
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		// Pitch is set on the returned AudioObject, so only this playback is affected; nothing
		// changes when Play returns null.
		AudioObject ao = AudioController.Play(soundname);


		if (ao == null)
		{
			return;
		}

		ao.pitch = pitch;
	}

	public static void PlaySFX_Pitch(SFX_NAME name, float pitch)
	{
		PlaySFX_Pitch(name.ToString(), pitch);
	}

	public static void PlayMusic(string soundname)
	{
		PlayMusic(soundname, 0f);
	}

	/// <summary>
	/// Remembers the last requested track and pitch: PlayMusic fills it and StopMusic clears it,
	/// even when no AudioController exists.
	/// </summary>
	public static SoundPlayData music_data = new SoundPlayData();

	public static void PlayMusic(string soundname, float pitch)
	{
		music_data.sound_name = soundname;
		music_data.pitch = pitch;

		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.GetAudioItem(soundname).subItems[0].PitchShift = pitch;
		AudioController.PlayMusic(soundname);
	}

	public static void StopMusic()
	{
		StopMusic(0f);
	}

	/// <summary>
	/// fadeout goes straight to AudioController.StopMusic; the parameterless overload passes 0.
	/// </summary>
	public static void StopMusic(float fadeout)
	{		
		music_data.sound_name = String.Empty;
		music_data.pitch = 0f;

		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.StopMusic(fadeout);
	}

	public static void PauseMusic()
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.PauseMusic(0f);
	}

	public static void UnpauseMusic()
	{
		if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist () == false)
		{
			return;
		}

		AudioController.UnpauseMusic(0f);
	}

	/// <summary>
	/// A logged-in player gets text formatted with their PlayFab ID, in the coupon or no-coupon
	/// variant chosen by isActiveCoupon; otherwise the no-ID text is returned unformatted.
	/// </summary>
	public static string ShareText()
	{
		string text = string.Empty;
		if (PlayFabManager.Instance.IsLogin)
		{
			if (isActiveCoupon)
			{
				text = string.Format(GetLocalization(CSV.Game_ShareText), PlayFabManager.Instance.PlayFabId);
			}
			else
			{
				text = string.Format(GetLocalization(CSV.Game_ShareText_NoCoupon), PlayFabManager.Instance.PlayFabId);
			}
		}
		else
		{
			text = GetLocalization(CSV.Game_ShareText_NoID);
		}

		return text;
	}

	/// <summary>
	/// 게임에서 보여지는 조건부 공지. true 반환시 보여줘야 하는 공지.
	/// </summary>
	public static bool ShowGameNotice(string newsId, bool isDaily)
	{
		string key;

		if (isDaily)
		{
			// Daily keys prefix the local date as MM/dd/yyyy, so the same news id gets a fresh
			// key, and shows again, each calendar day. Non-daily keys are the id alone, so that
			// news shows once.
			key = string.Format("{0}_{1}", System.DateTime.Now.ToString("MM/dd/yyyy"), newsId);
		}
		else
		{
			key = string.Format("{0}", newsId);
		}

		// Reading before writing makes only the first call per key return true; later calls read
		// 1. This uses plain PlayerPrefs, not ObscuredPrefs.
		int before = PlayerPrefs.GetInt(key, 0);
		PlayerPrefs.SetInt(key, 1);

		return before == 0;
	}

	public static void ShowTitleNews(TitleNewsItem item)
	{
		PlayfabTitleNews news = null;
		try
		{
			// The news title carries JSON targeting data; a title that fails to parse means the
			// item is skipped with no popup.
			news = JsonReader.Deserialize<PlayfabTitleNews>(item.Title);
		}
		catch
		{
			return;
		}
		
		// News aimed at this player's PlayFab ID skips the platform and locale filters below.
		if (news.UserId == PlayFabManager.Instance.PlayFabId)
		{
			ShowTitleNews(item, news);	// 유저용이면 무조건 출력.
			return;
		}

		// Platform and Locale must each be "Global" or equal the enum name of the running platform
		// or system language, e.g. Android or Korean; either mismatch hides the news.
		if (news.Platform != "Global" && news.Platform != Application.platform.ToString())
		{
			return;
		}

		if (news.Locale != "Global" && news.Locale != Application.systemLanguage.ToString())
		{
			return;
		}

		ShowTitleNews(item, news);
	}

	public static void ShowTitleNews(TitleNewsItem item, PlayfabTitleNews news)
	{
		// Show == 0 selects the per-day key, so such news reappears daily; any other value shows
		// it only once.
		if (KiwiDefines.ShowGameNotice(item.NewsId, news.Show == 0))
		{
			if (string.IsNullOrEmpty(news.URL))
			{
				KiwiDefines.Popup(NoticePopup.TYPE.Confirm, item.Body);
			}
			else
			{
				// With a URL the popup becomes yes/no: the URL is stored in yesObj and GoNoticeURL
				// becomes the yes callback. Both are skipped if no popup opened.
				NoticeInfo info = KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, item.Body);
				if (info != null)
				{
					info.yesObj = news.URL;
					info.YesFunction = GoNoticeURL;
				}
			}
		}
	}

	/// <summary>
	/// Opens obj, which must be a URL string; null does nothing.
	/// </summary>
	public static void GoNoticeURL(object obj = null)
	{
		if (obj != null)
		{
			Application.OpenURL((string)obj);
		}
	}

	/// <summary>
	/// Names are localization keys: GetLocalization, LocalizeLabel and CSVFormat all use ToString,
	/// so renaming a member changes the key looked up.
	/// </summary>
	public enum CSV
	{
		Base_OK, Base_YES, Base_NO, Base_Quit, Base_CloudSave_LoadConfirm, Base_CloudSave_SaveConfirm,
		Base_CloudSave_Complete, Base_CloudSave_Fail, Base_Purchase_Already,
		Base_SaveQuit, Base_Language, Base_Country, Base_Internet_Check, Base_GameCenter_LoginGuide,
		Game_Quit, Game_Title, Game_Review_LuckyPick, Game_Review_FastarLevelUp,
		Game_Translate_Donate, Game_Translate_Mail1, Game_Translate_Mail2, Game_Translate_Mail3, Game_Translate_Mail4,
		Game_Main_BestScore1, Game_Main_BestScore2, Game_Main_WriteName, Game_ShopGem_Tip_Android, Game_ShopGem_Tip_iOS,
		Game_Shop_X5_Description, Game_Shop_X7_Description,
		Game_Notification_24hour, Game_Notification_RankingReward, Game_Notification_Coupon, Game_Notification_Reward,
		Game_Reset_Msg, Game_ShareText, Game_ShareText_NoID, Game_ShareText_NoCoupon, Game_Friends_NotFind, Game_AddFriends_Already,
		Game_Coupon_Clipboard, Game_Coupon_Message, Game_Coupon_OK, Game_Coupon_NotFind1, Game_Coupon_NotFind2, Game_NameChange_Fail,
		Game_Statistics_PlayTime, Game_Statistics_BestScore, Game_Statistics_BestCombo, Game_Statistics_BestRank,
		Game_Myinfo_NoName, Game_Myinfo_Already_LastData, Game_Myinfo_Loading, Game_Myinfo_LoginFirst,
		Game_Purification_Step, Game_FairyUI_Grow_Step, Game_Pet_LevelScore, Game_Pet_Unlock_Purification, Game_Friends_Effect, Game_Friends_Remove_Popup,
		Game_Ranking_RemainTime, Game_Ranking_RemainDays, Game_Ranking_RemainDay, Game_Ranking_Refresh,
		Game_LevelUp_Growth_Ratio, Game_LevelUp_Growth_Complete,
		Game_Result_TotalCombo, Game_Result_Level, Game_Result_PetBonus,
		Game_Myinfo_LastSave, Game_MyInfo_TryLogin, Game_Player_Ban, Game_TagFriends_Detail, Game_TitleNews_Update,
		Game_RewardItem_FreeGems, Game_RewardItem_Purchase1, Game_RewardItem_Purchase2, Game_RewardItem_Purchase3, Game_RewardItem_Purchase4,
		Game_RewardItem_Ranking1, Game_RewardItem_Ranking2, Game_RewardItem_Ranking3, Game_RewardItem_RewardBox1, Game_RewardItem_RewardBox2, Game_RewardItem_RewardBox3,
		Game_RewardItem_Pet, Game_RewardItem_Coupon, Game_RewardItem_LikeIt, Game_RewardItem_Artifact,
		Game_Friends_Full, Game_LuckyPickGet0, Game_LuckyPickGet1, Game_LuckyPickGet2, Game_LuckyPickGet3, Game_LuckyPickGet4,
		Game_Pet_UpdateWaiting,
		Game_Clipboard_Copy, Game_Popup_WantGem, Game_Popup_WantStar,
		Permission_GET_ACCOUNTS, Permission_READ_EXTERNAL_STORAGE, Permission_WRITE_EXTERNAL_STORAGE, Permission_READ_PHONE_STATE,
		Permission_WARNING
	}

	public static string CSVFormat(CSV csv)
	{
		return csv.ToString();
	}

	public enum FAIRY_KIND
	{
		Fairy, Pet1, Pet2, Pet3, Pet4
	}

	/// <summary>
	/// Maps 0 and 1 to "I" and 2 to 6 to Roman numeral characters. Any other level, e.g. 7 or -1,
	/// falls back to the initial "I".
	/// </summary>
	public static string GetWorldLevel(int level)
	{
		string name = "I";

		switch (level)
		{
			case 0:
			case 1:
			name = "I";
			break;
			case 2:
			name = "Ⅱ";
			break;
			case 3:
			name = "Ⅲ";
			break;
			case 4:
			name = "Ⅳ";
			break;
			case 5:
			name = "Ⅴ";
			break;
			case 6:
			name = "Ⅵ";
			break;
		}

		return name;
	}

	public static string SaveKey
	{
		get
		{
			// The key comes from PlayFabManager.GetKey given the name SAVE.
			return PlayFabManager.Instance.GetKey(PREFS_NAME.SAVE.ToString());
		}
	}

	#region 로컬라이징
	/// <summary>
	/// key는 Unity localize엔 CSV.cs에서 만드는 이름과 동일해야 함.
	/// </summary>
	public static string GetLocalization(CSV csv)
	{
		return Localization.Get(csv.ToString());
	}

	public static string GetLocalization(string keyName)
	{
		return Localization.Get(keyName);
	}

	public static void LocalizeLabel(UILabel label, string key)
	{
		if (label == null)
		{
			return;
		}

		// When the key exists, the label gets (or reuses) a UILocalize component set to that key,
		// so its text follows the current language; otherwise the key itself is shown as plain
		// text.
		if (Localization.Exists(key))
		{
			UILocalize localize = NGUITools.AddMissingComponent<UILocalize>(label.gameObject);
			localize.ChangeKey(key);
		}
		else
		{
			label.text = key;
		}
	}

	public static void LocalizeLabel(UILabel label, CSV key)
	{
		if (label == null)
		{
			return;
		}

		// Unlike the string overload, an unknown key leaves the label's text untouched.
		if (Localization.Exists(key.ToString()))
		{
			UILocalize localize = NGUITools.AddMissingComponent<UILocalize>(label.gameObject);
			localize.ChangeKey(key.ToString());
		}
	}
	#endregion

	#region notification
	/// <summary>
	/// Values are cast to int as notification ids, so order fixes them: ClearAll is 0 and the four
	/// kinds are 1 to 4. Their names match CSV members.
	/// </summary>
	public enum NotificationKind
	{
		ClearAll,
		Game_Notification_24hour,
		Game_Notification_RankingReward,
		Game_Notification_Coupon,
		Game_Notification_Reward
	}

	public static void AddNotification()
	{
		if (UserData.Instance.isNotification == false)
		{
			return;
		}

		string appName = GetLocalization(CSV.Game_Title);

		// The ranking reminder needs more than 30 remaining; its delay is the remaining time
		// truncated to int.
		if (UserData.Instance.rank_reward_remain_time > 30)
		{
			Kiwi_Common.Instance.ScheduleLocalNotification((int)NotificationKind.Game_Notification_RankingReward, appName, GetLocalization(CSV.Game_Notification_RankingReward), (int)UserData.Instance.rank_reward_remain_time);
		}

		// The delay is the full box interval minus the elapsed time, e.g. 3600 − 1000 = 2600. Zero
		// or less means no reminder is set.
		int time = RewardBoxUI.reward_time - (int)UserData.Instance.reward_time;

		if (time > 0)
		{
			Kiwi_Common.Instance.ScheduleLocalNotification((int)NotificationKind.Game_Notification_Reward, appName, GetLocalization(CSV.Game_Notification_Reward), time);
		}

		if (isActiveCoupon == false)
		{
			return;
		}

		string[] coupons = { "HAPPY", "LOVE", "SHOOTING" };	// 다이나믹하게 해주고 싶으나, name이 여전히 고정 텍스트라 구현불가.

		// Schedules one notification, 60 × 60 × 24 = 86400 ahead, for the first code not in
		// use_coupon, then stops. If every code is used, none is scheduled.
		for (int i = 0; i < coupons.Length; i++)
		{
			if (UserData.Instance.use_coupon.Contains(coupons[i]) == false)
			{
				string message = string.Format(GetLocalization(CSV.Game_Notification_Coupon), coupons[i]);
				Kiwi_Common.Instance.ScheduleLocalNotification((int)NotificationKind.Game_Notification_Coupon, appName, message, 60 * 60 * 24);
				break;
			}
		}
	}
	#endregion
}

/// <summary>
/// Plain holder for a track name and pitch, used by KiwiDefines.music_data.
/// </summary>
public class SoundPlayData
{
	public string sound_name = string.Empty;
	public float pitch;
}
