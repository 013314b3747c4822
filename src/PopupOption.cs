/*
 * Shows the options popup: Open copies the stored audio, vibration, notification and quality
 * settings into the toggles, and each toggle click writes the new value back and saves UserData.
 * Other buttons open further popups, external pages, mail or sharing, plus a reset that wipes
 * UserData and returns to the title scene. Some buttons depend on state at Open time: coupon on
 * KiwiDefines.isActiveCoupon, reset on the ALPHA server, and one link on the selected language,
 * which is rechecked on each localize event while open.
 */
using UnityEngine;

public class PopupOption : APopup 
{
	public GameObject btn_close;
	public UIToggle btn_music;
	public UIToggle btn_sfx;
	public UIToggle btn_notification;
	public UIToggle btn_quality;
	public UIToggle btn_vibration;
	public GameObject btn_language;
	public GameObject btn_coupon;
	public GameObject btn_contact;
	public GameObject btn_navercafe;
	public GameObject btn_facebook;
	public GameObject btn_share;
	public GameObject btn_reset;
	public GameObject btn_version;
	public UILabel lb_version;

	/// <summary>
	/// Counts version-button taps on the REAL server; nothing resets it, so the count survives
	/// closing and reopening the popup.
	/// </summary>
	private int admin_count = 0;
	public override void Open ()
	{
		base.Open ();
		
		btn_music.value = KiwiDefines.isBGM == 1;
		btn_sfx.value = KiwiDefines.isSFX == 1;
		btn_vibration.value = UserData.Instance.isVibration;
		btn_notification.value = UserData.Instance.isNotification;
		btn_quality.value = UserData.Instance.isHighQuality;
		btn_coupon.SetActive(KiwiDefines.isActiveCoupon);
		btn_reset.SetActive( PlayFabManager.Instance.server == PlayFabManager.SERVER.ALPHA );
		// Added on every Open and removed on Close, so it is registered once while the popup is open.
		EventManager.AddListener(GlobalOption.Event.Localize, OnLocalize);
		OnLocalize();
		EventManager.Broadcast(Promotion.EVENT.OPEN);
	}
	public override void Close ()
	{
		base.Close ();
		EventManager.RemoveListener(GlobalOption.Event.Localize, OnLocalize);
		EventManager.Broadcast(Promotion.EVENT.CLOSE);
	}
	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}
	void Start ()
	{
		if ( Kiwi_Common.Instance != null )
		{
			lb_version.text = string.Format("Ver {0}", Kiwi_Common.Instance.client_version);
		}
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_music.gameObject).onClick = ClickOption;
		UIEventListener.Get (btn_sfx.gameObject).onClick = ClickOption;
		UIEventListener.Get (btn_vibration.gameObject).onClick = ClickOption;
		UIEventListener.Get (btn_notification.gameObject).onClick = ClickOption;
		UIEventListener.Get (btn_quality.gameObject).onClick = ClickOption;
		UIEventListener.Get (btn_language).onClick = ClickButton;
		UIEventListener.Get (btn_contact).onClick = ClickButton;
		UIEventListener.Get (btn_coupon).onClick = ClickButton;
		UIEventListener.Get (btn_version).onClick = ClickVersion;

		UIEventListener.Get (btn_facebook).onClick = ClickButton;
		UIEventListener.Get (btn_navercafe).onClick = ClickButton;
		UIEventListener.Get (btn_share).onClick = ClickButton;
		UIEventListener.Get (btn_reset.gameObject).onClick = ClickButton;

	}

	/// <summary>
	/// Called once from Open and then on each localize event; shows the link button only while
	/// Korean is selected.
	/// </summary>
	void OnLocalize()
	{
		btn_navercafe.SetActive(GlobalOption.Instance.selectLanguage == GlobalOption.Language.Korean);
	}

	void ClickVersion(GameObject go)
	{
		if (PlayFabManager.Instance.server != PlayFabManager.SERVER.REAL)
		{
			return;
		}
		admin_count++;

		// From the tenth tap on, every further tap broadcasts ADMIN_ON again, since the count
		// keeps rising.
		if (admin_count >= 10)
		{
			EventManager.Broadcast(AdminUI.EVENT.ADMIN_ON);
		}
	}

	void ClickOption (GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		if (go == btn_music.gameObject) 
		{
			// The toggle's current value becomes 1 or 0; music on plays at 0.7 volume, off at 0.
			KiwiDefines.isBGM = btn_music.value ? 1 : 0;
			if ( KiwiDefines.isBGM == 1 )
			{
				KiwiDefines.SetVolumeMusic(0.7f);
			}
			else
			{
				KiwiDefines.SetVolumeMusic(0.0f);
			}
		} 
		else if (go == btn_sfx.gameObject) 
		{
			KiwiDefines.isSFX = btn_sfx.value ? 1 : 0;
			// The 0 or 1 flag is passed straight through as the effect volume.
			KiwiDefines.SetVolumeSFX(KiwiDefines.isSFX);
		}
		else if (go == btn_vibration.gameObject) 
		{
			UserData.Instance.isVibration = btn_vibration.value;

		}
		else if (go == btn_notification.gameObject) 
		{
			UserData.Instance.isNotification = btn_notification.value;

			// Turning notifications off also cancels any already scheduled local ones; turning
			// them on schedules nothing here.
			if( !UserData.Instance.isNotification )
				Kiwi_Common.Instance.CancelAllLocalNotifications();

			EventManager.Broadcast(KiwiAOS_Igaworks.EVENT.SetNotification, UserData.Instance.isNotification);
		}
		else if (go == btn_quality.gameObject) 
		{
			UserData.Instance.isHighQuality = btn_quality.value;

			// High quality runs at 60 frames per second, otherwise 40.
			if( UserData.Instance.isHighQuality )
				Application.targetFrameRate = 60;
			else
				Application.targetFrameRate = 40;
		}

		// Every option click saves, even if the clicked object matched no branch.
		UserData.Instance.Save ("Option Change", true);
	}

	void ClickButton (GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		if (go == btn_language) 
		{
			EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.LANGUAGE);
		} 
		else if( go == btn_reset ) 
		{
			KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat (KiwiDefines.CSV.Game_Reset_Msg)).YesFunction = GoReset;			

		}
		else if (go == btn_contact) 
		{
			Kiwi_Common.Instance.SendMail();
		}
		else if (go == btn_coupon) 
		{
			EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.COUPON);
		}
		else if (go == btn_navercafe) 
		{
			Application.OpenURL(KiwiDefines.navercafeURL);
		}
		else if (go == btn_facebook) 
		{
			Application.OpenURL(KiwiDefines.facebookURL);
		}
		else if (go == btn_share)
		{
			// The shared image is loaded from Resources on each tap.
			Texture2D icon = Resources.Load<Texture2D>("Images/promotion");
			Kiwi_Common.Instance.SharePhoto(icon, KiwiDefines.ShareText());
		}
		
	}

	/// <summary>
	/// Yes handler of the reset prompt; the data is reset before the title scene loads.
	/// </summary>
	private void GoReset (object obj)
	{
		UserData.Instance.Reset ();
		KiwiDefines.Go (Kiwi_Scene.SceneName.SceneTitle);
	}
}
