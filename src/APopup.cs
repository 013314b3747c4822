/*
 * Base for popups that show, hide and announce their own closing; subclasses override Open, Close
 * and ClosePopup. When is_blur is set, enabling the popup first hides root and turns touch off. It
 * then builds or reuses a full-screen UITexture backdrop, filled with a screenshot on high quality
 * or replaced by the Wall child otherwise. A coroutine shows root and turns touch back on one
 * frame later. ClosePopup hides nothing itself; it broadcasts POPUP_CLOSE on both the lobby and
 * game channels for listeners to act on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class APopup : MonoBehaviour {
	public bool isOverlap { get; set; }
	public bool is_blur;
	public GameObject root;
	private UITexture ui_tex;

	public bool isLock { get; set; }
	Wall wall;

	void Awake()
	{
		if (wall == null)
			wall = gameObject.GetComponentInChildren<Wall>(true);
	}

	public virtual void OnEnable()
	{
		if (is_blur)
			OnBlur();
	}

	void OnBlur()
	{
		KiwiDefines.SetTouch(false);

		if (root != null)
			root.SetActive(false);

		if (ui_tex == null)
		{
			GameObject go = new GameObject();
			go.name = "blur";
			go.transform.parent = gameObject.transform;
			go.transform.localScale = Vector3.one;
			go.transform.position = Vector3.zero;
			ui_tex = NGUITools.AddMissingComponent<UITexture>(go);
			// The very low depth keeps the backdrop drawn under the popup's own widgets.
			ui_tex.depth = -1000;
		}
		ui_tex.SetAnchor(Camera.main.gameObject, 0, 0, 0, 0);

		if (UserData.Instance.isHighQuality)
		{
			if (wall != null)
				wall.gameObject.SetActive(false);

			ui_tex.mainTexture = Kiwi_Camera.Instance.TakeScreenshot(Screen.width, Screen.height);
		}
		else
		{
			if (wall != null)
				wall.gameObject.SetActive(true);

			ui_tex.mainTexture = null;
		}

		// The collider is sized to the texture so touches on the backdrop land on it and not on
		// what lies below.
		NGUITools.AddMissingComponent<BoxCollider2D>(ui_tex.gameObject);
		ui_tex.ResizeCollider();
		StartCoroutine(IE_Open());
	}

	IEnumerator IE_Open()
	{
		// Root stays hidden for one frame after the backdrop is set up, and touch stays off until
		// root is shown.
		yield return null;   
		if (root != null)
			root.SetActive(true);
		KiwiDefines.SetTouch(true);
	}

	public bool isActive
	{
		get { return gameObject.activeInHierarchy; }
	}

	public virtual void Open()
	{
		SetActive(true);
	}
	public virtual void Close()
	{
		SetActive(false);
	}
	public virtual void ClosePopup()
	{
		EventManager.Broadcast<APopup>(LobbyManager.EVENT.POPUP_CLOSE, this);
		EventManager.Broadcast<APopup>(GameManager.EVENT.POPUP_CLOSE, this);
	}

	private void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}
}
