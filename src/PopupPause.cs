/*
 * Pause popup that reports pause through OnPause(true) when enabled and OnPause(false) when
 * closed; quit closes it and broadcasts QUICK_QUIT.
 */
using System;
using UnityEngine;

public class PopupPause : APopup {
	public GameObject btn_close;
	public GameObject btn_continue;
	public GameObject btn_quit;

	public Action<bool> OnPause;

	public void Start() {
		UIEventListener.Get (btn_close).onClick = ClickClose;
		// Continue acts exactly like close.
		UIEventListener.Get (btn_continue).onClick = ClickClose;
		UIEventListener.Get (btn_quit).onClick = ClickQuit;
	}

	public override void Open ()
	{
		base.Open ();
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		// Fires on every enable, not only through Open.
		if (OnPause != null) {
			OnPause (true);
		}
	}

	void ClickClose(GameObject go ) {
		ClosePopup ();
	}

	public override void Close ()
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		

		if (OnPause != null) {
			OnPause (false);
		}
		base.Close ();
	}

	void ClickQuit(GameObject go ) {
		ClosePopup ();
		EventManager.Broadcast ( GameManager.EVENT.QUICK_QUIT );
	}
}
