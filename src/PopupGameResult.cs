/*
 * Result popup that reveals the final score in timed steps: base score, an optional multiplier,
 * then a combo-level bonus. It closes itself when the auto timer broadcasts TIME_END, and its
 * buttons stop that timer before quitting or sharing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGameResult : APopup
{
	public GameObject btn_ok;
	public GameObject btn_close;
	public GameObject btn_share;
	public NumberLongUI scoreN;
	public NumberUI bonusN;
	public GameObject go_fastar;
	public GameObject go_X5;
	public UILabel lb_bonus;

	long score;
	long bonus;

	int item_X5 = 1;

	public void Start() {
		UIEventListener.Get (btn_ok).onClick = QuitGame;
		UIEventListener.Get (btn_close).onClick = QuitGame;
		UIEventListener.Get (btn_share).onClick = OnShare;


		EventManager.AddListener (Kiwi_Common.EVENT.SharePhotoComplete, SharePhotoComplete);
		EventManager.AddListener (AutoTimerUI.EVENT.TIME_END, ClosePopup);
		// With auto play off the timer is stopped at once, so the popup waits for a button.
		if (!UserData.Instance.isToggleAuto) {
			EventManager.Broadcast (AutoTimerUI.EVENT.TIME_STOP);
		}

		scoreN.value = 0;
		go_X5.SetActive (false);
		go_fastar.SetActive( false );
	}

	public void SetScore( long score , int combo , int level , int pet_bonus , int item_X5 ) {
		this.score = score;
		// Bonus is combo times level plus pet_bonus percent, truncated: combo 30, level 4, pet 15
		// gives 120 + 18 = 138.
		this.bonus = combo * level;
		this.bonus += (long) (this.bonus * (pet_bonus/100f));
		this.item_X5 = item_X5;

		SetBonusText (combo, level , pet_bonus);

		StartCoroutine (IE_React());
	}

	IEnumerator IE_React() {
		// The sequence is 0.5 s to the score, 1 s more to the multiplied score if item_X5 > 1,
		// then 1 s to adding the bonus.
		yield return new WaitForSeconds (0.5f);

		scoreN.value = score;

		if(score >= 5){
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.Score, 10 ); 
		}

		if (item_X5 > 1) {
			yield return new WaitForSeconds (1);

			go_X5.SetActive (true);
			scoreN.value = score * item_X5;
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.X5 ); 

			if(score >= 5){
				KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.Score, 10 ); 
			}
		}
		yield return new WaitForSeconds (1);

		bonusN.value = bonus;
		// Added to the displayed value, so with item_X5 of 5 the total shown is score * 5 + bonus.
		scoreN.value += bonus;

		if(bonus >= 5){
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.Score, 10 ); 
		}
	}

	void QuitGame( GameObject go ) {
		EventManager.Broadcast (AutoTimerUI.EVENT.TIME_STOP);
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button2);
		ClosePopup ();
		ShowBanner ();
	}


	void ShowBanner() {
		// No interstitial for buyers or in auto mode; otherwise a 1-in-3 roll.
		if (UserData.Instance.isPurchase) {
			return;
		}
		if (UserData.Instance.isToggleAuto) {
			return;
		}
		if (UnityEngine.Random.Range (0, 3) == 0) {
			EventManager.Broadcast (Kiwi_Admob.EVENT.ShowInterstisialsBanner);
		}
	}



	void SetBonusText(int combo , int level,int pet) {
		if (UserData.Instance.pet4Level > 0) {
			// {0}-{2} take localized labels and {3}-{5} the numbers, e.g. combo 30, level 4, pet
			// 15 fill the three slots after each label.
			lb_bonus.text = string.Format ("({0} {3} X {1} {4} X {2} {5}%)", 
				KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Result_TotalCombo), 
				KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Result_Level), 
				KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Result_PetBonus), 
				combo, 
				level , 
				pet );
		} else {
			lb_bonus.text = string.Format ("({0} {2} X {1} {3})", 
				KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Result_TotalCombo), 
				KiwiDefines.GetLocalization(KiwiDefines.CSV.Game_Result_Level), 
				combo, 
				level);
		}
	}

	void OnShare(GameObject go) {
		EventManager.Broadcast (AutoTimerUI.EVENT.TIME_STOP);
		go_fastar.SetActive (true);
		Kiwi_Common.Instance.ShareFullScreen(KiwiDefines.ShareText());
	}

	void SharePhotoComplete () {
		go_fastar.SetActive (false);
	}

	public override void ClosePopup ()
	{
		base.ClosePopup ();

		// Unsubscribes so a later TIME_END can't close this popup again.
		EventManager.RemoveListener (AutoTimerUI.EVENT.TIME_END, ClosePopup);
	}
}
