/*
 * Singleton promotion popup that survives scene loads and lists promoted apps in a scroll view. An
 * OPEN event pulls the filtered list from Kiwi_Promotion and, when it is not empty, shows the
 * panel one frame later. After another frame and its end, the list view gets its item-count and
 * fill callbacks and is rebuilt. A CLOSE event just hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//메인화면 로비 스케일업 팝업 UI
public class Promotion : MonoBehaviour {

	public enum EVENT
	{
		OPEN,
		CLOSE,
	}

	static Promotion instance = null;
	public static Promotion Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		// A later copy destroys its own object, so only the first instance stays and listens for
		// events.
		if (instance == null)
			instance = this;
		else
		{
			Destroy(gameObject);
			return;
		}

		GameObject.DontDestroyOnLoad(this);
	}

	public GameObject panel;
	public UIScrollView sv;
	public CUIListView m_ListView;

	public List<KIWI.PromotionAppData> app_data_list;

	//===========================================================================================
	void Start()
	{
		EventManager.AddListener(EVENT.OPEN, Open);
		EventManager.AddListener(EVENT.CLOSE, Close);
	}

	void Open()
	{
		app_data_list = KIWI.Kiwi_Promotion.GetActiveList();
		// Nothing opens when no app passes the filter, for example before any icon has downloaded.
		if (app_data_list.Count == 0)
			return;
		StartCoroutine(IE_Open());
	}

	IEnumerator IE_Open()
	{
		yield return null;
		panel.SetActive(true);
		SettingScroll();
	}

	void Close()
	{
		panel.SetActive(false);
	}
	void SettingScroll()
	{
		if (gameObject.activeInHierarchy == false)
			return;
		StartCoroutine(IE_Refresh());
	}
	IEnumerator IE_Refresh()
	{
		yield return null;
		yield return new WaitForEndOfFrame();
		// Building is skipped if the object was deactivated during the waits.
		if (gameObject.activeInHierarchy)
		{
			m_ListView.OnUpdateItem = OnUpdateItem;
			m_ListView.OnGetItemCount = GetListCount;
			m_ListView.Init();
			sv.ResetPosition();
		}
	}

	int GetListCount()
	{
		if (app_data_list == null)
			return 0;
		return app_data_list.Count;
	}
	public void OnUpdateItem(int index, GameObject go)
	{
		if (app_data_list == null)
			return;
		if (app_data_list.Count == 0)
			return;

		var data = app_data_list[index].platform.Find(PromotionAppPlatform => PromotionAppPlatform.platform == KIWI.Kiwi_Promotion.GetPlatform());

		if (data == null)
			return;

		PromotionItem item = go.GetComponent<PromotionItem>();
		// The icon lookup has no check; GetActiveList returns only apps whose icon is stored, so
		// the key exists.
		item.SetItem(app_data_list[index].icon_name, KIWI.Kiwi_Promotion.iconTextureDic[app_data_list[index].icon_name], data.market_url);
	}

}
