/*
 * Reports popup results through ActionComplete; a dismissal reports CLOSED, then destroys the
 * GameObject.
 */
using UnityEngine;

public class BaseAndroidPopup : MonoBehaviour {

	public string title;
	public string message;
		
	/// <summary>
	/// The empty default lets the event be raised with no subscribers.
	/// </summary>
	public event System.Action<AndroidDialogResult> ActionComplete = delegate(AndroidDialogResult a) {return;};
		
	


	
	public void onDismissed(string data) {
		ActionComplete(AndroidDialogResult.CLOSED);
		Destroy(gameObject);
	}

	protected void DispatchAction(AndroidDialogResult res) {
		ActionComplete(res);
	}
	
}
