/*
 * Plays the lobby-to-game transition: Open locks the popup and sets KiwiDefines.isEffect, the
 * fairy fades in while the lobby menu fades out, the menu is hidden, and half a second later an
 * animation plays whose event slides and fades the background before GoGame clears both flags and
 * loads the game scene.
 */
using UnityEngine;
using System.Collections;

public class PopupLobbyStart : APopup {
	public GameObject manager;

	public UIPanel menuLobby;
	public FairyUI fairyUI;
	public UIWidget fairyWidget;

	public GameObject background;
	public GameObject backgroundeffect;
	public GameObject fastar_logo;

	public GameObject pos1;
	public GameObject pos2;


	public Animation anim;
	public AnimationEventListener animEvent;

	public override void Open()
	{
		base.Open ();
		isLock = true;

		KiwiDefines.isEffect = true;

		Play ();
	}

	private void Play()
	{
		// Snaps pos2 onto pos1 so each run starts from the same place.
		pos2.transform.position = pos1.transform.position;

		KiwiDefines.StopMusic (5f);

		// 하늘로 올라갈 페어리 업데이트 처리하고...
		fairyUI.UpdateUI (UserData.Instance.GetFairyBase(KiwiDefines.FAIRY_KIND.Fairy));

		// Alpha is zeroed first so the tween below fades the fairy in from fully transparent.
		fairyWidget.alpha = 0;

		// The event handler is assigned here, before IE_GoSky starts the animation that fires it.
		animEvent.CallString = GoBackgroundSky;

		TweenAlpha.Begin (fairyUI.gameObject, 0.5f, 1f).SetOnFinished (GoSky);
		TweenAlpha.Begin (menuLobby.gameObject, 0.5f, 0).ignoreTimeScale = false;

		fastar_logo.SetActive (true);
	}

	private void GoSky()
	{
		menuLobby.gameObject.SetActive (false);

		StartCoroutine (IE_GoSky ());
	}

	private IEnumerator IE_GoSky()
	{
		yield return new WaitForSeconds(0.5f);

		// 페어리 UI를 하늘로 올라가게 만들고....
		anim.Play ();
	}

	private void GoBackgroundSky(string evt)
	{
		TweenPosition tp = TweenPosition.Begin (manager, 0.5f, new Vector3 (0, -200, 0));
		tp.ignoreTimeScale = false;

		TweenAlpha.Begin (background, 0.5f, 0).ignoreTimeScale = false;
		TweenPosition.Begin (manager, 0.5f, new Vector3 (0, -200, 0)).ignoreTimeScale = false;
		// The scene change waits until this move finishes; set after the last start of the same tween.
		tp.SetOnFinished (GoGame);
		TweenAlpha.Begin (backgroundeffect, 0.5f, 0).ignoreTimeScale = false;
	}

	private void GoGame()
	{
		isLock = false;

		KiwiDefines.isEffect = false;

		KiwiDefines.Go (Kiwi_Scene.SceneName.SceneGame);
	}
}
