/*
 * Opens locked, waits two seconds, then plays an animation whose events play a sound and, on
 * FadeOut, close this popup and open the level-up popup.
 */
using UnityEngine;
using System.Collections;

public class PopupIntro : APopup {
	public Animation anim;
	public AnimationEventListener animEvent;

	public override void Open()
	{
		base.Open ();

		isLock = true;

		StartCoroutine (IE_Intro ());
	}

	private void Start()
	{
		animEvent.CallString = AnimEvent;
	}

	private void AnimEvent(string e)
	{
		if (e == "FadeStart") 
		{
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.LobbyStart);
		}else if(e == "FadeIn")
		{
			
		}else if(e == "FadeOut")
		{
			ClosePopup();
			EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.FASTAR_LEVELUP);
		}
	}

	private IEnumerator IE_Intro()
	{
		yield return new WaitForSeconds (2f);

		anim.Play ();
	}

	public override void ClosePopup ()
	{
		// Unlocking here covers every close path, including the FadeOut event.
		isLock = false;

		base.ClosePopup ();
	}
}
