/*
 * Turns presses on two left and two right buttons into broadcast LEFT or RIGHT control events, and
 * drives two scale tweens used as guide hints. NextGuide enables one side's tween. A later press
 * stops both tweens and restores their scale, but only once NextGuide has set isGuide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public enum EVENT
	{
		CONTROL
	}

	public enum CONTROL
	{
		LEFT,
		RIGHT
	}

	public GameObject btn_left;
	public GameObject btn_left2;
	public GameObject btn_right;
	public GameObject btn_right2;


	public TweenScale tw_guide_left;
	public TweenScale tw_guide_right;


	/// <summary>
	/// Limits NextGuide to ten hints: the tenth call brings this to 0, and every later call returns
	/// early.
	/// </summary>
	private int count = 10;


	public bool isGuide { get; set; }



	public void NextGuide (CONTROL control)
	{
		if (count <= 0)
			return;
		count--;
		isGuide = true;
		if (control == CONTROL.LEFT) {
			tw_guide_left.enabled = true;
		} else {
			tw_guide_right.enabled = true;
		}
	}

	public void StopGuide ()
	{
		if (!isGuide)
			return;
		tw_guide_left.enabled = false;
		tw_guide_right.enabled = false;

		tw_guide_left.gameObject.transform.localScale = VectorUtil.scale2D (1);
		tw_guide_right.gameObject.transform.localScale = VectorUtil.scale2D (1);
	}





	void Awake ()
	{
		UIEventListener.Get (btn_left).onPress = ClickButton;
		UIEventListener.Get (btn_left2).onPress = ClickButton;
		UIEventListener.Get (btn_right).onPress = ClickButton;
		UIEventListener.Get (btn_right2).onPress = ClickButton;
		StopGuide ();
	}

	private void ClickButton (GameObject go, bool isPress)
	{
		// Only the press-down edge acts; release callbacks are ignored.
		if (!isPress)
			return;
		StopGuide ();
		if (go == btn_left || go == btn_left2) {
			EventManager.Broadcast<CONTROL> (EVENT.CONTROL, CONTROL.LEFT);
		} else if (go == btn_right || go == btn_right2) {
			EventManager.Broadcast<CONTROL> (EVENT.CONTROL, CONTROL.RIGHT);
		}
	}

}
