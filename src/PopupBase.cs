/*
 * Base for popups, with an optional blurred backdrop. Open activates the object; without blur it
 * calls OpenPopup at once, while with blur OnEnable builds the backdrop and calls OpenPopup a
 * frame later. Touch stays disabled from backdrop setup until two frames afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class PopupBase : MonoBehaviour
{
  public bool isOverlap { get; set; }
  public bool isLock { get; set; }
  public bool is_blur = false;
  public GameObject root;

  UITexture ui_tex = null;
  Wall wall = null;

  void Awake()
  {
    if (wall == null)
      wall = gameObject.GetComponentInChildren<Wall>(true);
  }

  public virtual void SetCustom(string custom)
  {

  }

  /// <summary>
  /// Overrides must call the base, or the blur backdrop is skipped.
  /// </summary>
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
      // The backdrop object is created once and reused on later openings.
      GameObject bg = new GameObject();

      bg.name = "blur";
      bg.transform.parent = this.gameObject.transform;
      bg.transform.localScale = Vector3.one;
      bg.transform.position = Vector3.zero;

      ui_tex = NGUITools.AddMissingComponent<UITexture>(bg);
      // Negative depth keeps the backdrop drawn behind the popup's own widgets.
      ui_tex.depth = -1000;
    }

    ui_tex.SetAnchor(Camera.main.gameObject, 0, 0, 0, 0);

    // High quality shows a screenshot with the wall hidden; otherwise the texture is cleared and
    // the wall is shown instead.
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

    // The collider is sized to the backdrop so the backdrop can receive touches.
    NGUITools.AddMissingComponent<BoxCollider2D>(ui_tex.gameObject);
    ui_tex.ResizeCollider();

    StartCoroutine(IE_BlurOpen());
  }

  IEnumerator IE_BlurOpen()
  {
    // Waiting one frame lets the backdrop apply before root reappears.
    yield return null;

    if (root != null)
      root.SetActive(true);

    if (is_blur)
      OpenPopup();

    yield return null;
    KiwiDefines.SetTouch(true);
  }

  public bool isActive
  {
    get { return this.gameObject.activeInHierarchy; }
  }

  /// <summary> Popup의 on/off. 여러 Popup에서 호출될 수 있으며, 팝업 열리고 닫히는 효과가 추가된 경우 오버라이딩 할 것 </summary>
  public virtual void Open()
  {
    SetActive(true);

    if (is_blur == false)
      OpenPopup();
  }

  public virtual void Close()
  {
    SetActive(false);
  }

  /// <summary> Popup이 Open될때 필요에 의해 실행되는 함수. 타임스케일이 0으로 되어있는 팝업의 경우가 등이 이에 포함. 팝업 열리고 닫히는 효과와 관계없이 실행. </summary>
  public virtual void OpenPopup()
  {
  }

  public virtual void ClosePopup()
  {
    EventManager.Broadcast<PopupBase>(LobbyManager.EVENT.POPUP_CLOSE, this);
    EventManager.Broadcast<PopupBase>(GameManager.EVENT.POPUP_CLOSE, this);
  }

  void SetActive(bool b)
  {
    this.gameObject.SetActive(b);
  }
}
