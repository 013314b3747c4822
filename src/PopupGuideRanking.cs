/*
 * A guide popup whose only behaviour is closing, with a button sound, from its close button.
 */
using UnityEngine;

public class PopupGuideRanking : APopup {
	public GameObject btn_close;

	public override void Open()
	{
		base.Open ();
	}

	private void ClickClose(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}

	private void Start () {
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}
}
