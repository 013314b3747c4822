/*
 * Connects the game's EventManager events to the Igaworks Android plugin. Awake starts the plugin
 * and a session, then subscribes the handlers. Once a PlayFab id exists, SetOfferwall or
 * SetNotification registers the user, starts LiveOps and sets the shared static isLogin, which
 * gates the offerwall, Adbrix tracking and reward checks. A reward check asks for pending items
 * after one second, and each reward callback broadcasts ResponseReward before confirming delivery
 * to the plugin.
 */
using UnityEngine;
using System.Collections;
using IgaworksUnityAOS;

public class KiwiAOS_Igaworks : MonoBehaviour
{
	public enum EVENT
	{
		SetOfferwall,
		CheckPoint,
		OpenAdpopcorn,

		ResponseReward,
		ShowPopup,
		FirstTimeExperience,
		Retention,
		SetNotification,
	}
	/// <summary>
	/// Last PlayFab id passed to the plugin as its user id.
	/// </summary>
	string id = string.Empty;

	/// <summary>
	/// Static, so every instance shares one flag; only SetOfferwall and SetNotification set it, and
	/// nothing here sets it back to false.
	/// </summary>
	public static bool isLogin = false;

	void Awake()
	{
		// The plugin is initialised before any Common call, and a session is opened right away.
		IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityPluginAOS.Common.startSession();
		
		EventManager.AddListener(EVENT.SetOfferwall, SetOfferwall);
		EventManager.AddListener(EVENT.CheckPoint, CheckPoint);
		EventManager.AddListener(EVENT.OpenAdpopcorn, OpenAdpopcorn);

		EventManager.AddListener<bool>(EVENT.SetNotification, SetNotification);
		EventManager.AddListener<string>(EVENT.FirstTimeExperience, FirstTimeExperience);
		EventManager.AddListener<string>(EVENT.Retention, Retention);
		EventManager.AddListener("AskQuit", AskQuit); 
	}

	void FirstTimeExperience(string point)
	{
		if(isLogin == false){return;}
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(point);
	}
	void Retention(string point)
	{
		if(isLogin == false){return;}
		IgaworksUnityPluginAOS.Adbrix.retention(point);
	}

	void AskQuit ()
	{
		IgaworksUnityPluginAOS.Common.endSession();
	}
	
	void OnApplicationPause(bool isPause)
	{
		// Off mobile, pause and resume leave the plugin untouched.
		if(KiwiDefines.isMobile() == false){return;}
		
		if (isPause)
		{ 
			IgaworksUnityPluginAOS.Common.endSession();
			IgaworksUnityPluginAOS.LiveOps.pause();
		}
		else
		{
			IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityPluginAOS.LiveOps.resume();
			// On resume, pending reward items are requested again through the delayed check.
			CheckPoint();
		} 
	}

	void OpenAdpopcorn()
	{
		if(isLogin == false){return;}
		IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
	}
	void SetOfferwall()
	{
		if(KiwiDefines.isMobile() == false){return;}
		// With no PlayFab id, nothing is registered and isLogin keeps its previous value.
		if(string.IsNullOrEmpty(PlayFabManager.Instance.PlayFabId)){return;}
		
		id = PlayFabManager.Instance.PlayFabId; 
		
		isLogin = true;
		
		IgaworksUnityPluginAOS.Common.setUserId(id);
		IgaworksUnityPluginAOS.LiveOps.initialize();
		
		IgaworksUnityPluginAOS.Adbrix.setAge(30);
		IgaworksUnityPluginAOS.Adbrix.setGender(IgaworksUnityPluginAOS.Gender.MALE);

		IgaworksUnityPluginAOS.Common.setClientRewardEventListener();
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		
		// The plugin callbacks are assigned only here, so reward info is handled only after
		// SetOfferwall has succeeded once.
		IgaworksUnityPluginAOS.OnGetRewardInfo = OnGetRewardInfo;
		IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = OnDidGiveRewardItemRequestResult;
		
		// Closing the offerwall starts another pending-reward check.
		IgaworksUnityPluginAOS.OnClosedOfferwallPage = CheckPoint;
	}
	
	void SetNotification (bool enable)
	{
		// Unlike SetOfferwall, there is no mobile check here, and the reward callbacks are not
		// assigned.
		if(string.IsNullOrEmpty(PlayFabManager.Instance.PlayFabId)){return;}
		
		id = PlayFabManager.Instance.PlayFabId; 
		
		isLogin = true;
		
		IgaworksUnityPluginAOS.Common.setUserId(id);
		IgaworksUnityPluginAOS.LiveOps.initialize();
		
		IgaworksUnityPluginAOS.LiveOps.enableService(enable);
		IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("notification_icon", "notification_icon", "00000000");
		IgaworksUnityPluginAOS.LiveOps.setTargetingData("Locale", GlobalOption.Instance.selectLanguage.ToString());
	}
	
	void OnDidGiveRewardItemRequestResult(bool isSucess, string msg)
	{
		if (isSucess)
		{
		}
	}
	
	public void CheckPoint()
	{
		if(KiwiDefines.isMobile() == false){return;}
		if(isLogin == false){return;}
		
		StartCoroutine(IE_CheckPoint());
	}
	
	IEnumerator IE_CheckPoint()
	{
		// A one-second wait comes before each request for pending rewards.
		yield return new WaitForSeconds(1.0f);
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
	}
	
	void OnGetRewardInfo(string campaign_key, string campaignname, string quantity, string cv, string reward_key)
	{
		int amount = 0;
		// int.Parse throws on text that is not a whole number, and then didGiveRewardItem below is
		// never reached.
		amount = int.Parse(quantity);
		if(amount > 0)
		{
			// For example, a quantity of "50" broadcasts (reward_key, 50); a quantity of "0" skips
			// the broadcast but still confirms the item.
			EventManager.Broadcast(EVENT.ResponseReward, reward_key, amount);
		}
		IgaworksUnityPluginAOS.Common.didGiveRewardItem(cv, reward_key);
	}

}
