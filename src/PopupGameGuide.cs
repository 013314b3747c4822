/*
 * Help popup whose close button, wired in Start, plays the button sound and closes it.
 */
using UnityEngine;

public class PopupGameGuide : APopup {
	public GameObject btn_close;

	public void Start() {
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	void ClickClose( GameObject go ) {
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		ClosePopup ();
	}
}
