/*
 * Fades a widget in and out in an endless cycle. After a random start delay it fades in over
 * fade_time, holds for a random keep_time, fades out, and waits a random regen_time before fading
 * in again. Update moves time by Defines.timeScale each frame according to status. ChangeStatus
 * picks the next state and resets the timer.
 */
using UnityEngine;
using DG.Tweening;

public class WorldEffect_Yellow : MonoBehaviour {

	public floatMinMax start_regen_time;
	public floatMinMax regen_time;
	public floatMinMax keep_time;
	public float fade_time;

	public UIWidget widget;

	public enum STATUS{
		START,
		FADE_IN,
		KEEP,
		FADE_OUT,
		WAIT
	}


	STATUS status;


	/// <summary>
	/// Counts down toward 0 in START, KEEP and WAIT, and up toward fade_time in the two fade
	/// states.
	/// </summary>
	float time;

	void Start () {

		widget.alpha = 0;
		time = Random.Range (start_regen_time.min, start_regen_time.max);
		status = STATUS.START;
	}
	
	void Update () {

		switch (status) {
		case STATUS.START :
			time -= Defines.timeScale;
			if (time <= 0) {
				ChangeStatus ();
			}
			break;
		
		case STATUS.FADE_IN :

			time += Defines.timeScale;
			// Mathf.Lerp clamps its factor to 0..1; e.g. with fade_time 2 and time 1, alpha is
			// 0.5.
			widget.alpha = Mathf.Lerp (0, 1f, time/fade_time);

			if (time >= fade_time) {
				time = fade_time;
				ChangeStatus ();
			}
			
			break;
		
		case STATUS.KEEP :

			time -= Defines.timeScale;
			if (time <= 0) {
				ChangeStatus ();
			}

			break;
		
		case STATUS.FADE_OUT :
			time += Defines.timeScale;
			widget.alpha = Mathf.Lerp (1f, 0, time/fade_time);
			if (time >= fade_time) {
				time = fade_time;
				ChangeStatus ();
			}

			break;

		
		case STATUS.WAIT :
			time -= Defines.timeScale;
			if (time <= 0) {
				ChangeStatus ();
			}

			break;
		
		}
	}

	void ChangeStatus(){

		switch (status) {
		case STATUS.START:
			time = 0;
			status = STATUS.FADE_IN;
			break;
		case STATUS.FADE_IN:
			time = Random.Range (keep_time.min, keep_time.max);
			status = STATUS.KEEP;
			break;
		case STATUS.KEEP:
			status = STATUS.FADE_OUT;
			break;

		case STATUS.FADE_OUT:
			time = Random.Range (regen_time.min, regen_time.max);
			status = STATUS.WAIT;
			break;
		case STATUS.WAIT:
			time = 0;
			status = STATUS.FADE_IN;
			break;
		}
	}


}

/// <summary>
/// Serializable so the inspector can edit min and max, which Random.Range uses as the bounds for
/// each random duration.
/// </summary>
[System.Serializable]
public class floatMinMax
{
	public float min, max;
}
