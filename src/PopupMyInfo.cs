/*
 * Shows the player's account, cloud-save and statistics panel, and drives login, cloud save and
 * cloud load through PlayFabManager and EventManager events. Start registers the event listeners
 * and button handlers once, and Open refreshes the labels each time the popup is shown. Login
 * either goes straight to PlayFab or first through the device platform's sign-in, and each result
 * event refreshes the buttons and labels. A save sets isTrySave and waits for the SaveGame event,
 * and a load requests user data and then reloads the lobby scene. lb_savetime doubles as shared
 * state: while it is empty, both save and load are refused.
 */
using UnityEngine;
using System;

public class PopupMyInfo : APopup
{
	//UI
	public GameObject btn_close;
	public GameObject btn_save_game;
	public GameObject btn_load_game;
	public GameObject btn_buy_display_name;
	public GameObject btn_login;
	public GameObject btn_login_google;
	public GameObject btn_login_gamecenter;
	public GameObject btn_copy_id;

	public UILabel lb_display_name;
	public UILabel lb_playfab_id;
	public UILabel lb_platform_id;
	public UILabel lb_savetime;

	public UILabel lb_detail;

	/// <summary>
	/// 저장주기를 검사하기 위한 변수
	/// 저장을 시도했을 때 true;
	/// </summary>
	private bool isTrySave;

	/// <summary>
	/// Copies PlayFab's display name into UserData before refreshing, so local data and labels
	/// agree. If the save requested here reports back through the SaveGame event, ResponseSaveTime
	/// only fills the save time, because isTrySave is false.
	/// </summary>
	public override void Open()
	{
		base.Open();
		UserData.Instance.display_name = PlayFabManager.Instance.display_name;
		UpdateLoginButton();
		UpdateUI();
		UserData.Instance.Save("PopupMyInfo", true);
	}

	/// <summary>
	/// With a PlayFab login, the ID and copy button are shown, and the platform login button
	/// appears only while no platform account is linked. Without a login, only the general login
	/// button is shown.
	/// </summary>
	void UpdateLoginButton()
	{
		if (PlayFabManager.Instance.IsLogin)
		{
			btn_login.SetActive(false);
			lb_playfab_id.gameObject.SetActive(true);
			if (PlayFabManager.Instance.IsLoginPlatform)
			{
				lb_platform_id.gameObject.SetActive(true);
				UpdatePlatformLoginButton(false);
			}
			else
			{
				lb_platform_id.gameObject.SetActive(false);
				UpdatePlatformLoginButton(true);
			}
			btn_copy_id.SetActive(true);
		}
		else
		{
			lb_playfab_id.gameObject.SetActive(false);
			btn_login.SetActive(true);
			lb_platform_id.gameObject.SetActive(false);
			UpdatePlatformLoginButton(false);
			btn_copy_id.SetActive(false);
		}
	}

	/// <summary>
	/// Android and every unlisted platform use the Google button, while iPhone and the macOS editor
	/// use the Game Center button. The other button is hidden in each case.
	/// </summary>
	void UpdatePlatformLoginButton(bool isActive)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				btn_login_google.SetActive(isActive);
				btn_login_gamecenter.SetActive(false);
				break;
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.OSXEditor:
				btn_login_google.SetActive(false);
				btn_login_gamecenter.SetActive(isActive);
				break;
			default:
				btn_login_google.SetActive(isActive);
				btn_login_gamecenter.SetActive(false);
				break;
		}
	}

	void Start()
	{
		EventManager.AddListener<string>(PlayFabCustom.EVENT.LoadGame, ResponseLoadGame);
		EventManager.AddListener<string>(PlayFabCustom.EVENT.SaveGame, ResponseSaveTime);

		EventManager.AddListener<PlayFabData>(PlayFabManager.RESPONSE_EVENT.UpdateDisplayName, UpdateDisplayName);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.GetAccountInfo, GetAccountInfo);

		EventManager.AddListener(LoadingUI.EVENT.DELAY_HIDE, FailLogin);

		UIEventListener.Get(btn_close).onClick = ClickClose;
		UIEventListener.Get(btn_save_game).onClick = ClickSaveGame;
		UIEventListener.Get(btn_load_game).onClick = ClickLoadGame;
		UIEventListener.Get(btn_buy_display_name).onClick = ClickBuyDisplayName;
		UIEventListener.Get(btn_login).onClick = ClickLogin;
		UIEventListener.Get(btn_login_google).onClick = ClickLoginPlatform;
		UIEventListener.Get(btn_login_gamecenter).onClick = ClickLoginPlatform;
		UIEventListener.Get(btn_copy_id).onClick = CopyID;

		// An empty save time blocks ClickSaveGame and ClickLoadGame until ResponseSaveTime fills
		// it.
		lb_savetime.text = string.Empty;

		SetDisplayName();

		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.LoginResult, ResponsePlayfabLogin);
		EventManager.AddListener(Kiwi_Common.EVENT.LOGIN_SUCCESS, LoginPlatformSucess);
		EventManager.AddListener(Kiwi_Common.EVENT.LOGIN_FAIL, LoginPlatformFail);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.LoginPlatformResult, LoginPlatformResult);
	}

	/// <summary>
	/// The confirmation notice is raised before the PlayFab ID is copied to the clipboard.
	/// </summary>
	void CopyID(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Clipboard_Copy));

		string text = PlayFabManager.Instance.PlayFabId;
		ClipBoard.ExportString(text);
	}

	void ResponsePlayfabLogin()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		UserData.Instance.display_name = PlayFabManager.Instance.display_name;

		UpdateLoginButton();
		UpdateUI();
	}

	void UpdateDisplayName(PlayFabData pfdata)
	{
		SetDisplayName();
	}

	/// <summary>
	/// Also hides the loading overlay, because this runs as the response to a display name update.
	/// The label color changes only when the stored flag is 1, and nothing in this class restores
	/// it.
	/// </summary>
	void SetDisplayName()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);

		int hacking = PlayerPrefs.GetInt("Hacking", 0);
		if (hacking == 1)
		{
			lb_display_name.color = NGUIMath.HexToColor(0xe58548FF);
		}

		if (string.IsNullOrEmpty(PlayFabManager.Instance.display_name))
		{
			lb_display_name.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Myinfo_NoName);
		}
		else
		{
			lb_display_name.text = PlayFabManager.Instance.display_name;
		}
	}

	void GetAccountInfo()
	{
		UpdateLoginButton();
		UpdateUI();
	}

	/// <summary>
	/// Bound to the loading overlay's delayed-hide event, and reused by RequestLoadGame when there
	/// is no network.
	/// </summary>
	void FailLogin()
	{
		KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Base_Internet_Check));
	}

	/// <summary>
	/// Shows the loading overlay, then takes the same path as the platform buttons.
	/// </summary>
	void ClickLogin(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		ClickLoginPlatform(null);
	}

	/// <summary>
	/// On the ALPHA server, PlayFab platform login starts directly. On BETA and REAL, the platform
	/// SDK is asked first and answers with LOGIN_SUCCESS or LOGIN_FAIL. Platforms other than
	/// Android and iPhone do nothing there.
	/// </summary>
	void ClickLoginPlatform(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		switch(PlayFabManager.Instance.server)
		{
		case PlayFabManager.SERVER.ALPHA:
			PlayFabManager.Instance.LoginPlatform();
			break;
		case PlayFabManager.SERVER.BETA:
		case PlayFabManager.SERVER.REAL:
			if(Application.platform == RuntimePlatform.Android)
			{
				EventManager.Broadcast(KiwiAOS_GooglePlay.EVENT.Login);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				EventManager.Broadcast(KiwiIOS_GameCenter.EVENT.Login);
				KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Base_GameCenter_LoginGuide));
			}
			break;
		}
	}

	/// <summary>
	/// After platform sign-in succeeds, the overlay is reset and PlayFab platform login runs. Its
	/// result arrives in LoginPlatformResult.
	/// </summary>
	void LoginPlatformSucess()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		UpdateLoginButton();
		PlayFabManager.Instance.LoginPlatform();
	}

	/// <summary>
	/// When platform sign-in fails, this falls back to PlayFabManager.LoginFirst behind the loading
	/// overlay.
	/// </summary>
	void LoginPlatformFail()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		PlayFabManager.Instance.LoginFirst();
	}

	/// <summary>
	/// Refreshes buttons and labels for the new account state, then broadcasts the offerwall setup
	/// event.
	/// </summary>
	void LoginPlatformResult()
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		UpdateLoginButton();
		UpdateUI();

		EventManager.Broadcast(KiwiAOS_Igaworks.EVENT.SetOfferwall);
	}

	/// <summary>
	/// Requires a PlayFab login. The lobby opens the name change popup, and the new name comes back
	/// through UpdateDisplayName.
	/// </summary>
	void ClickBuyDisplayName(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		if (!PlayFabManager.Instance.IsLogin)
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Myinfo_LoginFirst));
			return;
		}

		EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.NAME_CHANGE);
	}

	/// <summary>
	/// Forwards to ClickLoginPlatform with no button, which suits event callbacks that pass an
	/// object.
	/// </summary>
	void LoginPlatform(object obj = null)
	{
		ClickLoginPlatform(null);
	}

	/// <summary>
	/// Checks run in order: login, then a known save time, then a yes/no confirmation whose Yes
	/// runs SaveGame.
	/// </summary>
	void ClickSaveGame(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		if (!PlayFabManager.Instance.IsLogin)
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Myinfo_LoginFirst));
			return;
		}

		if (string.IsNullOrEmpty(lb_savetime.text))
		{
			return;
		}

		KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Base_CloudSave_SaveConfirm)).YesFunction = SaveGame;
	}

	/// <summary>
	/// The flag is set before saving so that ResponseSaveTime can tell this user-requested save
	/// from others, such as the one made in Open.
	/// </summary>
	void SaveGame(object obj)
	{
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
		isTrySave = true;
		UserData.Instance.Save("SaveGameData", false);
	}

	/// <summary>
	/// Parses the JSON reply into SaveData and shows its last_save as the cloud save time.
	/// </summary>
	void ResponseSaveTime(string data)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		SaveData saveData = JsonFx.Json.JsonReader.Deserialize<SaveData>(data);
		lb_savetime.text = saveData.last_save;

		//저장주기 검사에서 저장 콜이 온 경우
		if (isTrySave)
		{
			isTrySave = false;
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			//저장이 완료되었습니다.
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Base_CloudSave_Complete));
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.SAVE);
		}
	}

	/// <summary>
	/// Requires a login and a known cloud save time. If the cloud time equals UserData's last_save,
	/// the local data is already the latest, so a notice is shown instead of loading.
	/// </summary>
	void ClickLoadGame(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		if (!PlayFabManager.Instance.IsLogin)
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Myinfo_LoginFirst));
			return;
		}

		if (string.IsNullOrEmpty(lb_savetime.text))
		{
			return;
		}

		if (lb_savetime.text == UserData.Instance.last_save)
		{
			KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat(KiwiDefines.CSV.Game_Myinfo_Already_LastData));
			return;
		}

		//불러오기를 실행하면 현재 게임 데이터는 사라집니다.\n불러오시겠습니까?
		KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat(KiwiDefines.CSV.Base_CloudSave_LoadConfirm)).YesFunction = RequestLoadGame;
	}

	/// <summary>
	/// Without network this shows the same internet notice as FailLogin. Otherwise it requests
	/// User_Load data under KiwiDefines.SaveKey, and the reply arrives through the LoadGame event.
	/// </summary>
	void RequestLoadGame(object obj)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			FailLogin();
			return;
		}

		EventManager.Broadcast(LoadingUI.EVENT.SHOW);

		//통신 데이터
		PlayFabData pfd = new PlayFabData();
		pfd.Kind = PlayFabData.KIND.User_Load;
		pfd.Key = KiwiDefines.SaveKey;

		PlayFabManager.Instance.RequestGetUserData(pfd);
	}

	/// <summary>
	/// Stores the loaded data into UserData, then reloads the lobby scene so that it starts from
	/// that data.
	/// </summary>
	void ResponseLoadGame(string data)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		UserData.Instance.Save(data, "LoadGameData", true);

		KiwiDefines.Go(Kiwi_Scene.SceneName.SceneLobby);
	}

	void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		ClosePopup();
	}

	/// <summary>
	/// On Android and iPhone, the platform label is rewritten only when an ID exists, otherwise it
	/// keeps its earlier text. Other platforms always show the CustomId. The refresh ends with the
	/// display name and the statistics.
	/// </summary>
	public void UpdateUI()
	{
		if (string.IsNullOrEmpty(PlayFabManager.Instance.PlayFabId))
			lb_playfab_id.text = KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_MyInfo_TryLogin);
		else
			lb_playfab_id.text = string.Format("Game ID : {0}", PlayFabManager.Instance.PlayFabId);

		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				if (!string.IsNullOrEmpty(PlayFabManager.Instance.GooglePlayId))
				{
					lb_platform_id.text = string.Format("GooglePlay ID : {0}", PlayFabManager.Instance.GooglePlayId);
				}
				break;
			case RuntimePlatform.IPhonePlayer:
				if (!string.IsNullOrEmpty(PlayFabManager.Instance.GameCenterId))
				{
					lb_platform_id.text = string.Format("GameCenter ID : {0}", PlayFabManager.Instance.GameCenterId);
				}
				break;
            default:
                lb_platform_id.text = string.Format("Custom ID : {0}", PlayFabManager.Instance.CustomId);
                break;
		}
		
		UpdateDisplayName(null);
		UpdateStatistics();
	}

	/// <summary>
	/// Rebuilds the statistics every frame, so the shown play time keeps counting while the popup
	/// is open.
	/// </summary>
	void Update()
	{
		UpdateStatistics();
	}

	/// <summary>
	/// Below 86400 seconds, the play time uses format 1 with hours, minutes and seconds. Otherwise
	/// it uses format 2 with days, hours and minutes. For example, 90061 seconds shows 1 day, 1
	/// hour and 1 minute, and the leftover second is dropped.
	/// </summary>
	void UpdateStatistics()
	{
		TimeSpan post_play_time = TimeSpan.FromSeconds(UserData.Instance.play_time);
		string str_play_time;
		if (UserData.Instance.play_time < 86400d)
		{
			str_play_time = string.Format(Defines.TimeFormat[1], post_play_time.Hours, post_play_time.Minutes, post_play_time.Seconds);
		}
		else
		{
			str_play_time = string.Format(Defines.TimeFormat[2], post_play_time.Days, post_play_time.Hours, post_play_time.Minutes);
		}

		// A best rank of zero or below shows "-".
		string bestrank = "-";

		if (UserData.Instance.bestrank > 0)
		{
			bestrank = UserData.Instance.bestrank.ToString();
		}

		//start plyaing time
		string txt_play_time = string.Format("{0} : {1}", Defines.HexToString(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_PlayTime), "A18FCD"), Defines.HexToString(str_play_time, "E58548"));
		//스테이지 도달
		string txt_best_rank = string.Format("{0} : {1}", Defines.HexToString(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_BestRank), "A18FCD"), Defines.HexToString(bestrank, "E58548"));
		//최고 점수
		string txt_best_score = string.Format("{0} : {1}", Defines.HexToString(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_BestScore), "A18FCD"), Defines.HexToString(UserData.Instance.bestscore, "E58548"));
		//최고 연속터치
		string txt_best_combo = string.Format("{0} : {1}", Defines.HexToString(KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Statistics_BestCombo), "A18FCD"), Defines.HexToString(UserData.Instance.bestcombo, "E58548"));

		// Each line wraps its localized label and its value in two different colors through
		// Defines.HexToString, and the four lines are joined with newlines.
		lb_detail.text = string.Format("{0}\n{1}\n{2}\n{3}", txt_play_time, txt_best_rank, txt_best_score, txt_best_combo);
	}
}
