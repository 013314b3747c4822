/*
 * Asks the player to accept privacy terms before a lobby menu opens: accept stores isPrivacy,
 * saves and opens the menu held in menu (FRIENDS unless set otherwise), while close and cancel
 * just close without recording anything.
 */
using UnityEngine;

public class PopupPrivacy : APopup 
{
	public GameObject btn_close;
	public GameObject btn_cancel;
	public GameObject btn_ok;
	public GameObject btn_detail;
	
	public LobbyManager.MENU_LIST menu = LobbyManager.MENU_LIST.FRIENDS;
	public override void Open ()
	{
		base.Open ();
		
	}
	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_cancel).onClick = ClickClose;
		UIEventListener.Get (btn_ok).onClick = ClickAccept;
		UIEventListener.Get (btn_detail).onClick = ClickDetail;


	}

	void ClickDetail (GameObject go)
	{
		Application.OpenURL("http://valrenia.me/dalralia/privacy.html");
	}

	void ClickAccept (GameObject go)
	{
		UserData.Instance.isPrivacy = true;
		UserData.Instance.Save("Privacy", true);
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
		// The menu opens only after the popup has closed.
		EventManager.Broadcast (LobbyManager.EVENT.MENU_OPEN, menu);
	}
	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}
}
