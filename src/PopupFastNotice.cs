/*
 * Shows a message while locked, then a coroutine waits 2.5 seconds, unlocks and closes the popup.
 */
using UnityEngine;
using System.Collections;

public class PopupFastNotice : APopup {
	public enum EVENT { CLOSE, }

	public UILabel lb_msg;

	public void SetNotice(string msg)
	{
		lb_msg.text = msg;

		isLock = true;

		StartCoroutine (IE_Close ());
	}

	private IEnumerator IE_Close()
	{
		yield return new WaitForSeconds (2.5f);

		isLock = false;

		ClosePopup ();
	}
}
