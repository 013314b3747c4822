/*
 * Revive offer with a four-step countdown: it shows 3, 2, 1, 0 for timer_total each, playing a
 * tick each step, and gives up on its own when the count drops below zero. Buying reports REBIRTH
 * only when gems cover the price.
 */
using System;
using UnityEngine;

public class PopupRebirth : APopup {
	public enum EVENT {
		GIVE_UP,
		REBIRTH,
	}

	public Action<EVENT> ActionEvent;
	public GameObject btn_close;
	public GameObject btn_buy;
	public UISprite icon_timer;
	public UILabel lb_timer;
	public UILabel lb_gem;


	private float timer;
	private float timer_total = 1f;
	private int count_now;
	private int count_total = 4;
	/// <summary>
	/// ObscuredInt values are cast to int for the gem comparison.
	/// </summary>
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rebirthPrice = 1;

	public void Start() {
		UIEventListener.Get (btn_close).onClick = SelectEvent;
		UIEventListener.Get (btn_buy).onClick = SelectEvent;

	}

	void SelectEvent( GameObject go ) {
		if (go == btn_close) {
			isLock = false;
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.Button );
			if (ActionEvent != null) {
				ActionEvent (EVENT.GIVE_UP);
			}
			ClosePopup ();
		} else if (go == btn_buy) {
			// With too few gems the click does nothing and the countdown continues.
			if ((int)UserData.Instance.gem >= (int)rebirthPrice) {
				isLock = false;
				
				if (ActionEvent != null) {
					ActionEvent (EVENT.REBIRTH);
				}
				ClosePopup ();
			}
		}
	}

	public override void Open ()
	{
		base.Open ();

		isLock = true;

		// NextCount runs once here, so the first displayed count is 3.
		count_now = count_total;
		timer = timer_total;
		NextCount ();
	}

	public void SetPrice( CodeStage.AntiCheat.ObscuredTypes.ObscuredInt price ) {
		rebirthPrice = price;
		lb_gem.text = string.Format ("{0}", rebirthPrice);
	}

	void Update() {
		// A negative count means the popup already gave up; stop updating.
		if (count_now < 0) {
			return;
		}

		timer -= Defines.timeScale;
		if (timer <= 0 ) {
			NextCount ();
		}

		UpdateUI ();
	}

	void NextCount() {
		count_now--;
		if (count_now < 0) {
			SelectEvent ( btn_close );
		} else {
			timer = timer_total;
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.RebirthCount );
		}
	}

	void UpdateUI() {
		lb_timer.text = string.Format ( "{0}", count_now ) ;
		icon_timer.fillAmount = timer / timer_total;
	}
}
