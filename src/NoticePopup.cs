/*
 * Shows one modal notice at a time and queues the rest in arrival order. Open returns the
 * NoticeInfo, so the caller can attach YesFunction, NoFunction and yesObj after the call. A
 * Confirm notice shows only the OK button; a YesOrNo notice shows Yes and No. Pressing a button
 * closes the notice, which shows the next queued one, and only then runs the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoticePopup : MonoBehaviour
{
	public enum TYPE
	{
		Confirm,
		YesOrNo,
	}

	private static NoticePopup instance = null;
	public static NoticePopup Instance { get { return instance; } }

	public GameObject root;
	public UILabel lb_message;
	public GameObject btn_ok;
	public GameObject btn_yes;
	public GameObject btn_no;

	private NoticeInfo current = null;
	private List<NoticeInfo> waitList = new List<NoticeInfo>();

	public bool isActive
	{
		get { return current != null; }
	}

	void Awake()
	{
		if (instance != null)
		{
			return;
		}
		instance = this;

		DontDestroyOnLoad(gameObject);

		SetButton();
		SetActive(false);
	}

	void Start()
	{
		SetButton();
		SetActive(current != null);
	}

	void SetButton()
	{
		if (btn_ok != null)
			UIEventListener.Get(btn_ok).onClick = OnClickOk;
		if (btn_yes != null)
			UIEventListener.Get(btn_yes).onClick = OnClickYes;
		if (btn_no != null)
			UIEventListener.Get(btn_no).onClick = OnClickNo;
	}

	/// <summary>
	/// msg is a localization key or plain text. While a notice is open a new one waits its turn.
	/// </summary>
	public NoticeInfo Open(TYPE type, string msg)
	{
		NoticeInfo info = new NoticeInfo();
		info.type = type;
		info.message = msg;

		if (current == null)
		{
			Show(info);
		}
		else
		{
			waitList.Add(info);
		}

		return info;
	}

	public void Close()
	{
		current = null;
		SetActive(false);

		if (waitList.Count > 0)
		{
			NoticeInfo next = waitList[0];
			waitList.RemoveAt(0);
			Show(next);
		}
	}

	void Show(NoticeInfo info)
	{
		// current is set before SetActive so the button choice reads this notice's type.
		current = info;

		if (lb_message != null)
		{
			// A message that is not a localization key is shown as written.
			if (Localization.Exists(info.message))
				lb_message.text = Localization.Get(info.message);
			else
				lb_message.text = info.message;
		}

		SetActive(true);
	}

	void SetActive(bool active)
	{
		if (root != null)
			root.SetActive(active);
		if (lb_message != null)
			lb_message.gameObject.SetActive(active);

		bool isConfirm = current != null && current.type == TYPE.Confirm;

		if (btn_ok != null)
			btn_ok.SetActive(active && isConfirm);
		if (btn_yes != null)
			btn_yes.SetActive(active && !isConfirm);
		if (btn_no != null)
			btn_no.SetActive(active && !isConfirm);
	}

	void OnClickOk(GameObject go)
	{
		OnClickYes(go);
	}

	void OnClickYes(GameObject go)
	{
		if (current == null)
			return;

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		NoticeInfo info = current;
		// Because the notice closes first, a callback that opens another notice queues it behind
		// any waiting notice, or shows it at once if none is waiting.
		Close();

		if (info.YesFunction != null)
			info.YesFunction(info.yesObj);
	}

	void OnClickNo(GameObject go)
	{
		if (current == null)
			return;

		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

		NoticeInfo info = current;
		Close();

		// No passes null, not yesObj.
		if (info.NoFunction != null)
			info.NoFunction(null);
	}
}
