/*
 * Pre-game picker for the X5, auto and booster items. Toggles start from the saved choices but
 * only where stock remains, changes are written back to UserData, and closing, by the start button
 * or the auto timer's TIME_END, spends one of each selected item.
 */
using UnityEngine;

public class PopupItemSelect : APopup {
	public GameObject btn_start;
	public UIToggle tg_x5;
	public UIToggle tg_auto;
	public UIToggle tg_booster;
	public UISprite icon_x5;
	public UISprite icon_auto;
	public UISprite icon_booster;


	void Start() {
		UIEventListener.Get (btn_start).onClick = ClickStart;
		UIEventListener.Get ( tg_x5.gameObject ).onClick = ClickItem;
		UIEventListener.Get ( tg_auto.gameObject ).onClick = ClickItem;
		UIEventListener.Get ( tg_booster.gameObject ).onClick = ClickItem;

		EventManager.AddListener ( AutoTimerUI.EVENT.TIME_END , ClosePopup );
		DefaultToggle ();
		CheckItem ();
	}

	void DefaultToggle() {
		// A saved choice counts only with at least one item left.
		tg_x5.value = UserData.Instance.isToggleX5 && UserData.Instance.item_x5 > 0;
		tg_auto.value = UserData.Instance.isToggleAuto && UserData.Instance.item_auto > 0;
		tg_booster.value = UserData.Instance.isToggleBooster && UserData.Instance.item_booster > 0;


		// The auto countdown keeps running only when auto is chosen and in stock; otherwise it is
		// stopped so the popup waits for input.
		if (UserData.Instance.isToggleAuto) {
			if (UserData.Instance.item_auto <= 0) {
				EventManager.Broadcast (AutoTimerUI.EVENT.TIME_STOP);
			}
		} else {
			EventManager.Broadcast (AutoTimerUI.EVENT.TIME_STOP);
		}
	}

	/// <summary>
	/// Forces toggles off for items with no stock, then dims unselected icons to half alpha.
	/// </summary>
	void CheckItem() {
		//item
		if (UserData.Instance.item_x5 <= 0) {
			tg_x5.value = false;
		}
		if (UserData.Instance.item_auto <= 0) {
			tg_auto.value = false;
		}
		if (UserData.Instance.item_booster <= 0) {
			tg_booster.value = false;
		}

		//icon
		if (tg_x5.value) {
			icon_x5.alpha = 1f;
		} else {
			icon_x5.alpha = 0.5f;
		}

		if (tg_auto.value) {
			icon_auto.alpha = 1f;
		} else {
			icon_auto.alpha = 0.5f;
		}

		if (tg_booster.value) {
			icon_booster.alpha = 1f;
		} else {
			icon_booster.alpha = 0.5f;
		}
	}


	void ClickItem( GameObject go ) {
		if (go == tg_x5.gameObject) {
			if (UserData.Instance.item_x5 <= 0) {
				KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Cancel);
			} else {
				KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
			}
		} else if (go == tg_auto.gameObject) {
			if (UserData.Instance.item_auto <= 0) {
				KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Cancel);
			} else {
				KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
			}
		} else if (go == tg_booster.gameObject) {
			if (UserData.Instance.item_booster <= 0) {
				KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Cancel);
			} else {
				KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
			}
		}

		// Any click re-validates the toggles, saves them and stops the auto timer, so changing
		// items cancels the automatic start.
		CheckItem ();

		UserData.Instance.isToggleAuto = tg_auto.value;
		UserData.Instance.isToggleX5 = tg_x5.value;
		UserData.Instance.isToggleBooster = tg_booster.value;
		EventManager.Broadcast (AutoTimerUI.EVENT.TIME_STOP);
	}

	void ClickStart(GameObject go) {
		// Re-validates before ClosePopup spends items.
		CheckItem ();
		ClosePopup ();
	}


	public override void ClosePopup ()
	{
		// Removed first so TIME_END can't trigger a second close and spend items twice.
		EventManager.RemoveListener ( AutoTimerUI.EVENT.TIME_END , ClosePopup );
		
		//item
		if (tg_x5.value) {
			UserData.Instance.item_x5--;
		}
		if (tg_auto.value) {
			UserData.Instance.item_auto--;
		}
		if (tg_booster.value) {
			UserData.Instance.item_booster--;
		}

		if (NoticePopup.Instance.isActive) {
			NoticePopup.Instance.Close ();
		}

		base.ClosePopup ();
	}
}
