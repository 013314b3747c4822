/*
 * Fades spr_effect in, holds it, then fades it out through a per-frame STATUS machine: WAITING
 * goes to ALPHA_UP, then ALPHA_NONE, then ALPHA_DOWN and back to WAITING.
 */
using UnityEngine;

public class CircleEffect : MonoBehaviour {
	public enum STATUS {
		WAITING,
		ALPHA_UP,
		ALPHA_NONE,
		ALPHA_DOWN,
	}

	public UISprite spr_effect;

	float time;
	float alpha_delay = 0.3f;

	float alpha;
	float alpha_up_speed = 0.05f;
	float alpha_down_speed = 0.02f;
	STATUS status;

	// Use this for initialization
	void Start () {
		spr_effect.alpha = 0;
	}
	
	/// <summary>
	/// Each call restarts the hold time; during a fade-out it jumps back to the full-alpha hold,
	/// while calls during a fade-in or hold only reset the delay.
	/// </summary>
	public void Play() {
		time = alpha_delay;
		switch (status) {
		case STATUS.WAITING:
			status = STATUS.ALPHA_UP;
			break;
		case STATUS.ALPHA_DOWN:
			status = STATUS.ALPHA_NONE;
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		switch (status) {
		case STATUS.ALPHA_UP:
			TweenAlphaUp ();
			break;
		case STATUS.ALPHA_NONE:
			OnDelay ();
			break;
		case STATUS.ALPHA_DOWN:
			TweenAlphaDown ();
			break;
		}

	}

	void TweenAlphaUp() {
		spr_effect.gameObject.SetActive (true);

		if (alpha >= 1) {
			return;
		}

		// At 0.05 per frame a fade-in from zero takes 20 frames; the fade-out at 0.02 takes 50.
		alpha += alpha_up_speed;
		if (alpha >= 1) {
			alpha = 1;
			status = STATUS.ALPHA_NONE;
		}


		spr_effect.alpha = Mathf.Lerp ( 0 ,  1 , alpha );
	}

	void TweenAlphaDown() {
		if (alpha <= 0) {
			return;
		}

		alpha -= alpha_down_speed;
		if (alpha <= 0) {
			alpha = 0;
			status = STATUS.WAITING;
			spr_effect.gameObject.SetActive (false);
		}


		spr_effect.alpha = Mathf.Lerp ( 0 ,  1 , alpha );
	}

	void OnDelay() {
		spr_effect.alpha = 1;
		alpha = 1;
		time -= Defines.timeScale;
		if (time <= 0) {
			status = STATUS.ALPHA_DOWN;
		}	
	}
}
