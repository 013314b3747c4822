/*
 * Game-start intro: the background panel fades in while sliding from y 500 to 0, then the fairy
 * animation plays, and its animation event closes the popup and broadcasts GAME_START.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGameStart : APopup {
	public FairyUI fairyUI;
	public UIWidget fairyWidget;
	public UIPanel bgPanel;
	public Animation anim;
	public AnimationEventListener animEvent;



	public override void Open ()
	{
		base.Open ();

		// Stays locked and in effect mode until IE_GameStart clears both.
		isLock = true;
		KiwiDefines.isEffect = true;

		Play ();
	}

	void Play() {
		fairyUI.UpdateUI ( UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Fairy) );
		animEvent.CallString = FinishAnim;


		bgPanel.alpha = 0;
		TweenAlpha ctl = TweenAlpha.Begin(bgPanel.gameObject, 1, 1);
		// ignoreTimeScale false makes these tweens follow Time.timeScale.
		ctl.ignoreTimeScale = false;

		VectorUtil.localy(bgPanel.transform, 500);

		TweenPosition pos = TweenPosition.Begin (bgPanel.gameObject, 1, new Vector3 (0, 0, 0));
		pos.SetOnFinished (OnFairy);
		pos.ignoreTimeScale = false;




	}

	void OnFairy() {
		anim.Play ();
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.GameStart);
	}

	void FinishAnim(string evt) {
		StartCoroutine (IE_GameStart ());
	}

	IEnumerator IE_GameStart() {
		// Waits one frame so closing runs outside the animation event callback.
		yield return null;

		isLock = false;
		KiwiDefines.isEffect = false;

		ClosePopup ();

		EventManager.Broadcast (GameManager.EVENT.GAME_START);
	}

}
