/*
 * Wraps the AppLovin SDK for rewarded videos and interstitials, driven through EventManager. Awake
 * initializes the SDK, starts loading a rewarded ad and subscribes ShowVideo and ShowInterstitial.
 * SDK callbacks arrive as strings in onAppLovinEventReceived, which broadcasts FinishVideo with
 * true when playback stops and loads a new rewarded ad once one is hidden.
 */
using UnityEngine;
using System;

public class Kiwi_AppLovin : MonoBehaviour
{
	public enum APPLOVIN_EVENT
	{
		LOADEDINTER,
		LOADEDREWARDED,
		LOADINTERFAILED,
		LOADREWARDEDFAILED,
		DISPLAYEDINTER,
		DISPLAYEDREWARDED,
		CLICKED,
		HIDDENINTER,
		HIDDENREWARDED,
		VIDEOBEGAN,
		VIDEOSTOPPED,
		REWARDAPPROVED,
		REWARDREJECTED,
		REWARDTIMEOUT,
		USERCLOSEDEARLY,
		REWARDINFOAPPROVED,
		REWARDAPPROVEDINFO
	}

	public enum EVENT
	{
		ShowVideo,
		FinishVideo,
		ShowInterstitial
	}

	public static bool IsAvail()
	{
		return AppLovin.IsIncentInterstitialReady();
	}

	public static bool IsAvailInterstitial()
	{
		return AppLovin.HasPreloadedInterstitial();
	}

	void Awake()
	{
		AppLovin.InitializeSdk();
		AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.LoadRewardedInterstitial();
		AppLovin.SetUnityAdListener("AppLovin");
		EventManager.AddListener(EVENT.ShowVideo,ShowVideo);
		EventManager.AddListener(EVENT.ShowInterstitial, ShowInterstitial);
	}

	// Use this for initialization
	void Start ()
	{
	}

	public void ShowInterstitial()
	{		
		if (AppLovin.HasPreloadedInterstitial())
		{
			AppLovin.ShowInterstitial();	
		}
		else
		{
			AppLovin.PreloadInterstitial();
		}
	}

	public void ShowVideo()
	{
		// Without a ready rewarded ad the request is dropped, and FinishVideo is never broadcast.
		if (IsAvail() == false)
			return;

		AppLovin.ShowRewardedInterstitial();
	}

	void onAppLovinEventReceived(string ev)
	{
		if (ev.Contains(APPLOVIN_EVENT.REWARDAPPROVEDINFO.ToString()))
		{
		}
		else if(ev.Contains(APPLOVIN_EVENT.VIDEOSTOPPED.ToString()))
		{
			EventManager.Broadcast<bool>(Kiwi_AppLovin.EVENT.FinishVideo, true);
		}
		else if (ev.Contains(APPLOVIN_EVENT.HIDDENREWARDED.ToString()))
		{
			AppLovin.LoadRewardedInterstitial();
		}

	}


}
