// Stand-in for the legacy AppLovin plug-in: no ad is shown. A rewarded video is ready once loaded; showing
// it sends the listener object (SetUnityAdListener) the events of a video watched to the end, by SendMessage
// to onAppLovinEventReceived on the next frame. Interstitials print.
using UnityEngine;

public static class AppLovin
{
	private static string listenerName = string.Empty;
	private static bool rewardedLoaded = false;
	private static bool interstitialLoaded = false;

	public static void InitializeSdk()
	{
	}

	public static void SetSdkKey(string key)
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void LoadRewardedInterstitial()
	{
		rewardedLoaded = true;
	}

	public static bool IsIncentInterstitialReady()
	{
		return rewardedLoaded;
	}

	public static void ShowRewardedInterstitial()
	{
		if (!rewardedLoaded)
			return;

		rewardedLoaded = false;
		Debug.Log("AppLovin rewarded video shown");
		Engine.Post(() =>
		{
			foreach (string ev in new string[] { "DISPLAYEDREWARDED", "VIDEOBEGAN", "VIDEOSTOPPED", "REWARDAPPROVEDINFO|10|coins", "HIDDENREWARDED" })
			{
				GameObject listener = GameObject.Find(listenerName);
				if (listener != null)
					listener.SendMessage("onAppLovinEventReceived", ev);
			}
		});
	}

	public static void PreloadInterstitial()
	{
		interstitialLoaded = true;
	}

	public static bool HasPreloadedInterstitial()
	{
		return interstitialLoaded;
	}

	public static void ShowInterstitial()
	{
		interstitialLoaded = false;
		Debug.Log("AppLovin interstitial shown");
	}
}
