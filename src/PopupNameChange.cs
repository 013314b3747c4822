/*
 * Lets the player pick a new display name, checks it locally, sends it to PlayFab through
 * PlayFabManager and applies the result when the manager's response event fires.
 * UserData.isChangeName records whether a name was already changed: while false the free button
 * shows and no gems are taken, afterwards the paid button shows and each change costs 10 gems.
 * Gems are only checked before the request and only taken in BuyDisplayName after a success
 * response.
 */
using UnityEngine;

public class PopupNameChange : APopup
{
	public GameObject btn_close;
	public GameObject btn_free;
	public GameObject btn_change;
	public UIInput input_name;
	public UILabel lb_display_name;
	public UILabel lb_price;
	public override void Open ()
	{
		base.Open ();

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		input_name.value = string.Empty;

		btn_free.SetActive( !UserData.Instance.isChangeName );

		btn_change.SetActive( UserData.Instance.isChangeName );
	}

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_free).onClick = ClickChange;
		UIEventListener.Get (btn_change).onClick = ClickChange;
		// The success and failure events answer the request sent by
		// RequestUpdateUserTitleDisplayName.
		EventManager.AddListener<PlayFabData>(PlayFabManager.RESPONSE_EVENT.UpdateDisplayName, BuyDisplayName);
		EventManager.AddListener(PlayFabManager.RESPONSE_EVENT.UpdateDisplayNameFail, FailDisplayName);
		EventDelegate.Add(input_name.onSubmit, OnSubmit);
		
	}
	void FailDisplayName()
	{
		KiwiDefines.Popup (NoticePopup.TYPE.Confirm, KiwiDefines.CSVFormat (KiwiDefines.CSV.Game_NameChange_Fail));

	}
	void OnSubmit()
	{
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}


	void ClickChange (GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		// A name containing the player's own PlayFab id is refused with the same message as a
		// server failure.
		if( input_name.value.IndexOf(PlayFabManager.Instance.PlayFabId) != -1 )
		{
			FailDisplayName();
			return;
		}
	
		// Names under 3 or over 20 characters are dropped with no feedback, e.g. "ab" (length 2)
		// returns here.
		if( input_name.value.Length < 3 || input_name.value.Length > 20 )
			return;

		// Only paid changes need gems: with isChangeName true and gem 9, the player is offered the
		// gem shop instead of a request.
		if( UserData.Instance.isChangeName && UserData.Instance.gem < 10 )
		{
			KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Cancel);
			EventManager.Broadcast(StarGemUI.EVENT.PUNCH_GEM);
			KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSVFormat (KiwiDefines.CSV.Game_Popup_WantGem)).YesFunction = GoGemShop;
			
			return;
		}

		if ( !PlayFabManager.Instance.IsLogin )
		{
			return;
		}

		RequestUpdateUserTitleDisplayName ();
	}

	void GoGemShop(object obj = null)
	{
		EventManager.Broadcast(LobbyManager.EVENT.POPUP_LAST_CLOSE);
		// Runs as the Yes handler of the gem prompt; the last-popup-close event goes out twice
		// before the gem shop menu is asked to open.
		EventManager.Broadcast(LobbyManager.EVENT.POPUP_LAST_CLOSE);
		EventManager.Broadcast(LobbyManager.EVENT.MENU_OPEN, LobbyManager.MENU_LIST.SHOP_GEM);
	}

	void RequestUpdateUserTitleDisplayName()
	{
		if (!PlayFabManager.Instance.IsLogin)
		{
			return;
		}

		PlayFabData pfdata = new PlayFabData ();
		pfdata.Kind = PlayFabData.KIND.Buy_DisplayName;
		pfdata.Data = input_name.value;
		
		PlayFabManager.Instance.RequestUpdateUserTitleDisplayName( pfdata );
		
		// The loading overlay stays up until BuyDisplayName hides it on a success response.
		EventManager.Broadcast(LoadingUI.EVENT.SHOW);
	}

	void BuyDisplayName (PlayFabData pfdata)
	{
		if( pfdata == null )
			return;
		
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);

		if ( pfdata.Kind == PlayFabData.KIND.Buy_DisplayName)
		{
			UserData.Instance.display_name = PlayFabManager.Instance.display_name;
			// isChangeName is read before it is set true, so the first change is free and only
			// later ones pay; e.g. gem 25 on a second change ends at 15.
			if( UserData.Instance.isChangeName )
				OnBuy();
			
			UserData.Instance.isChangeName = true;

			EventManager.Broadcast(StarGemUI.EVENT.UPDATE);

			UserData.Instance.Save ("UpdateDisplayName", true);

			ClickClose(null);

			return;

		}

	}

	void OnBuy()
	{
		UserData user = UserData.Instance;
		user.gem = user.gem - 10;

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
		EventManager.Broadcast(StarGemUI.EVENT.UPDATE);
		EventManager.Broadcast(LobbyManager.EVENT.UPDATE_ACHIEVEMENT);
	}
}
