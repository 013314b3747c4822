/*
 * Runs a one-shot countdown from time_max, shown as a draining slider, and reports TIMER_START and
 * TIMER_END through ActionEvent.
 */
using System;
using UnityEngine;

public class CloudTimerUI : MonoBehaviour {
	public enum EVENT {
		TIMER_START,
		TIMER_END,
	}

	public Action<EVENT> ActionEvent;
	public UISlider slider;

	private float time_now;
	private float time_max = 0.6f;
	private bool _isActive = false;

	public bool isActive {
		get {
			return _isActive;
		}
	}

	public void SetTimeMax( float t ) {
		time_max = t;
	}

	// Use this for initialization
	void Start () {
		// Also fires TIMER_END to any listener already attached.
		DeActive ();
	}
	
	public void Active() {
		// Ignored while running, so repeated calls don't restart the count.
		if (_isActive) {
			return;
		}
		if (ActionEvent != null) {
			ActionEvent (EVENT.TIMER_START);
		}

		if (time_max <= 0.5f) {
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NoteCloud , 15 );
		} else {
			KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NoteCloud , 10 );
		}
		

		slider.gameObject.SetActive (true);

		UpdateSlider ();

		time_now = time_max;
		_isActive = true;
	}

	public void DeActive() {
		_isActive = false;
		if (ActionEvent != null) {
			ActionEvent (EVENT.TIMER_END);
		}
		slider.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (_isActive == false) {
			return;
		}

		time_now -= Defines.timeScale;

		// The UpdateSlider call below clamps the negative remainder, so the bar ends at 0.
		if (time_now <= 0) {
			DeActive ();
		}

		UpdateSlider ();
		
	}

	void UpdateSlider() {
		// Clamped to 0..time_max; e.g. time_now 0.3 of 0.6 gives a slider value of 0.5.
		float value = time_now;
		if (value < 0) {
			value = 0;
		} else if (value > time_max) {
			value = time_max;
		}
		slider.value = value / time_max;
	}
}
