// Stand-in for the AdMob wrapper (GoogleMobileAd, GoogleMobileAdBanner, GADBannerSize): no ad is shown.
// Banners load on the next frame; an interstitial is ready the frame after it is asked for, prints when
// shown and closes on the next frame.
using System;
using UnityEngine;

public enum GADBannerSize
{
	SMART_BANNER
}

public class GoogleMobileAdBanner
{
	public int id;
	public int height = 100;
	public bool ShowOnLoad = true;
	public Action<GoogleMobileAdBanner> OnLoadedAction;
	public Action<GoogleMobileAdBanner> OnOpenedAction;

	public GoogleMobileAdBanner(int id)
	{
		this.id = id;
		Engine.Post(() =>
		{
			if (ShowOnLoad)
				Show();
			foreach (Action<GoogleMobileAdBanner> h in PluginHandlers.Alive(OnLoadedAction))
				h(this);
		});
	}

	public void Refresh()
	{
		Debug.Log("Banner " + id + " refreshed");
	}

	public void Show()
	{
		Debug.Log("Banner " + id + " shown");
	}
}

public static class GoogleMobileAd
{
	public static event Action OnInterstitialClosed;

	private static int nextId = 1;

	public static bool IsInterstitialReady { get; private set; }

	public static void Init()
	{
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return new GoogleMobileAdBanner(nextId++);
	}

	public static void DestroyBanner(int id)
	{
		Debug.Log("Banner " + id + " destroyed");
	}

	public static void LoadInterstitialAd()
	{
		Engine.Post(() =>
		{
			IsInterstitialReady = true;
		});
	}

	public static void ShowInterstitialAd()
	{
		if (!IsInterstitialReady)
			return;

		IsInterstitialReady = false;
		Debug.Log("Interstitial ad shown");
		Engine.Post(() =>
		{
			foreach (Action h in PluginHandlers.Alive(OnInterstitialClosed))
				h();
		});
	}
}
