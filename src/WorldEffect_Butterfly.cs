/*
 * Flies the object endlessly between random points inside the rectangle spanned by box1 and box2,
 * turning it to face its motion. Play builds X and Y tweens of equal length, and their completion
 * calls Play again. OnUpdate rotates the object from the previous frame's position. An optional
 * coroutine loops a fade in and out with random pauses.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WorldEffect_Butterfly : MonoBehaviour {

	public GameObject box1;
	public GameObject box2;

	public UIWidget widget;

	public bool isTweenAlpha;

	Vector3 old_pos = Vector3.zero;
	void Start () {
		old_pos = transform.localPosition;
		Play ();

		if (isTweenAlpha)
			StartCoroutine (IE_TweenAlpha ());
	}

	IEnumerator IE_TweenAlpha(){
		widget.alpha = 0;
		yield return new WaitForSeconds (Random.Range (0f, 5f));
		TweenAlpha.Begin (widget.gameObject, 1f, 1f);

		yield return new WaitForSeconds (Random.Range (3f, 5f));
		TweenAlpha.Begin (widget.gameObject, 1f, 0f);

		yield return new WaitForSeconds (Random.Range (1f, 3f));
		StartCoroutine (IE_TweenAlpha());
	}


	void Play(){
		Sequence seq = DOTween.Sequence ();
	

		Vector2 point = new Vector2 (Random.Range (box1.transform.localPosition.x, box2.transform.localPosition.x), Random.Range (box1.transform.localPosition.y, box2.transform.localPosition.y));
		float distance = Vector2.Distance (transform.localPosition, point);
		// Speed is 20 local units per second: a point 100 units away gives a 5 second flight.
		float time = distance / 20;

		Tweener x = transform.DOLocalMoveX (point.x, time).SetEase(GetRandomEase());
		Tweener y = transform.DOLocalMoveY (point.y, time).SetEase(GetRandomEase());

		seq.Append (x);
		// X and Y can get different eases, so the path may curve instead of running straight.
		seq.Insert (0, y);							//같이 움직임

		seq.OnUpdate (OnUpdate);
		seq.OnComplete (OnComplete);
		seq.Play ();
	}

	void OnUpdate(){
		if (old_pos != transform.localPosition) {
			// Atan2 gives the heading in degrees; moving straight up gives 90, so the final angle
			// is 0.
			float angle = GetAngle (old_pos, transform.localPosition) - 90 ;
			transform.localEulerAngles = new Vector3(0,0,angle);	
		}
		old_pos = transform.localPosition;
	}

	void OnComplete(){
		Play ();
	}

	Ease GetRandomEase(){
		int random = Random.Range (0, 2);
		switch (random) {
		case 0: return Ease.InOutSine;
		case 1 : return Ease.Linear;
		default : return Ease.InOutSine;
		}
	}

	public float GetAngle(Vector3 vStart, Vector3 vEnd) {
		Vector3 v = vEnd - vStart;
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
	}

}
