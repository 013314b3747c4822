/*
 * Debug panel that stays hidden until an ADMIN_ON event. The static isShow keeps it shown in later
 * instances. Its four toggles set Time.timeScale to 1, 3, 5 or 10, and the chosen speed survives
 * in static time, which SetToggle restores on Start. Its buttons add stars and zero the banner
 * height.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Advertisements;

public class AdminUI : MonoBehaviour
{
	public enum EVENT
	{
		ADMIN_ON,
	}
	static bool isShow;
	public GameObject root;

	public UIToggle tg_1X;
	public UIToggle tg_3X;
	public UIToggle tg_5X;
	public UIToggle tg_10X;

	public GameObject btn_1000;
	public GameObject btn_noads;

	static float time = 1f;
	void Awake()
	{
		root.SetActive(false);
	}

	void Start()
	{
		EventManager.AddListener(EVENT.ADMIN_ON, AdminShow);
		EventDelegate.Add(tg_1X.onChange, OnChange);
		EventDelegate.Add(tg_3X.onChange, OnChange);
		EventDelegate.Add(tg_5X.onChange, OnChange);
		EventDelegate.Add(tg_10X.onChange, OnChange);

		SetToggle();

		UIEventListener.Get(btn_1000).onClick = ClickStar;
		UIEventListener.Get(btn_noads).onClick = ClickNoAds;
		
		if (isShow)
			root.SetActive(true);
	}

	void AdminShow()
	{
		isShow = true;
		KiwiDefines.is_hacking = true;
		root.SetActive(true);
	}

	void OnChange()
	{
		// If several toggles read true, the last check wins; for example, 3X and 10X both on gives
		// 10.
		if (tg_1X.value == true)
			time = 1f;
		if (tg_3X.value == true)
			time = 3f;
		if (tg_5X.value == true)
			time = 5f;
		if (tg_10X.value == true)
			time = 10f;

		Time.timeScale = time;
	}

	void SetToggle()
	{
		if (time == 1f)
			tg_1X.value = true;
		else if (time == 3f)
			tg_3X.value = true;
		else if (time == 5f)
			tg_5X.value = true;
		else if (time == 10f)
			tg_10X.value = true;
	}

	void ClickStar(GameObject go)
	{
		UserData.Instance.star += 10000000;
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Gem);
		EventManager.Broadcast(StarGemUI.EVENT.UPDATE);
	}

	void ClickNoAds(GameObject go)
	{
		// BannerAnchor and BannerPos read this height, so zero removes the banner offset and hides
		// its background.
		KiwiDefines.banner_height = 0;
	}
}
