/*
 * Counts timer down from timer_time by Defines.timeScale each frame, shows the remaining fraction
 * on slider_timer and broadcasts TIME_END once it reaches zero; a TIME_STOP broadcast or the
 * cancel button hides it early.
 */
using UnityEngine;

public class AutoTimerUI : MonoBehaviour {
	public enum EVENT 
	{
		TIME_STOP,
		TIME_END,
	}

	public UISlider slider_timer;
	public GameObject btn_cancel;

	private float timer;
	private float timer_time = 5;

	void Awake() {
		if (btn_cancel != null) {
			UIEventListener.Get (btn_cancel).onClick = ClickCancel;
		}

		EventManager.AddListener ( AutoTimerUI.EVENT.TIME_STOP, StopTimer );

		// Starts full; once timer is zero, Update does nothing.
		timer = timer_time;
	}

	void ClickCancel(GameObject go) {
		UserData.Instance.isToggleAuto = false;
		StopTimer ();
	}

	void StopTimer() {
		this.gameObject.SetActive (false);
		timer = 0;
	}

	void Update() {
		if (timer <= 0) {
			return;
		}

		timer -= Defines.timeScale;
		if (timer <= 0) {
			timer = 0;
			EventManager.Broadcast ( AutoTimerUI.EVENT.TIME_END);
		}

		slider_timer.value = timer / timer_time;
	}
}
