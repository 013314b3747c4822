/*
 * Shows Google Mobile Ads banners and interstitials in response to EventManager events. Start
 * initializes the SDK and subscribes the three EVENT handlers. It also preloads an interstitial,
 * reloading one whenever it closes, and creates a hidden top banner. The banner height is copied
 * to KiwiDefines.banner_height only while isShow is set, and RemoveBanner resets it to 0.
 */
using UnityEngine;

public class Kiwi_Admob : MonoBehaviour
{
	public enum EVENT
	{
		RemoveBanner,
		RefreshBanner,
		ShowInterstisialsBanner
	}

	GoogleMobileAdBanner banner;
	bool isShow = false;

	// Use this for initialization
	void Start ()
	{
		GoogleMobileAd.Init();

		EventManager.AddListener(EVENT.RemoveBanner,RemoveBanner);
		EventManager.AddListener(EVENT.RefreshBanner,RefreshBanner);
		EventManager.AddListener(EVENT.ShowInterstisialsBanner,ShowInterstisialsBanner);

		GoogleMobileAd.OnInterstitialClosed += LoadInterstitialAd;
		GoogleMobileAd.LoadInterstitialAd();


		MakeBanner();
	}

	void LoadInterstitialAd()
	{
		if(GoogleMobileAd.IsInterstitialReady == false)
			GoogleMobileAd.LoadInterstitialAd();
	}

	public void ShowInterstisialsBanner()
	{

		if(GoogleMobileAd.IsInterstitialReady)
			GoogleMobileAd.ShowInterstitialAd();
		else
			GoogleMobileAd.LoadInterstitialAd();
	}

	void OnOpenedAction(GoogleMobileAdBanner banner)
	{
		if (isShow == false)
		{
			return;
		}

		int height = 0;

		if (banner != null)
		{
			height = banner.height;
		}

		KiwiDefines.banner_height = height;

	}

	void RemoveBanner()
	{
		isShow = false;
		KiwiDefines.banner_height = 0;

		if(banner != null)
		{
			GoogleMobileAd.DestroyBanner(banner.id);
			banner = null;
		}
	}

	void RefreshBanner()
	{
		// A missing banner is only recreated hidden here; a later refresh shows it.
		if(banner == null)
		{
			MakeBanner();
		}
		else
		{
			isShow = true;
			banner.Refresh();
			banner.Show();
			KiwiDefines.banner_height = banner.height;
		}

		LoadInterstitialAd();
	}

	void MakeBanner()
	{		
		banner = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
		banner.OnLoadedAction = OnOpenedAction;
		banner.OnOpenedAction = OnOpenedAction;
		banner.ShowOnLoad = false;
	}
}
