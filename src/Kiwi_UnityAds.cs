/*
 * Unity component that sets up Unity Ads for the running platform and shows rewarded videos on
 * request. Start takes the appID for this platform from platform_list, initializes ads and
 * subscribes ShowVideo to the ShowVideo event. The result of each shown ad is broadcast as
 * FinishVideo, with true only for a finished video.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class Kiwi_UnityAds : MonoBehaviour
{
	public enum EVENT
	{
		ShowVideo,
		FinishVideo
	}

	public static string appID = string.Empty;
	public List<Kiwi_Unity_Platform> platform_list = new List<Kiwi_Unity_Platform>();
	
	public static bool IsAvail()
	{
		// Stays false until ads are supported and initialized, so ShowVideo does nothing before
		// then.
		if (!Advertisement.isSupported || !Advertisement.isInitialized)	{ return false; }
		else															
		{
			return Advertisement.IsReady("rewardedVideo");

		}
	}

	/////////////////////////////////////////////////////////////////////////////////// Monobehaviour Functions
	void Start () 
	{
		Kiwi_Unity_Platform temp = platform_list.Find(data => data.platform == Application.platform);
		// With no entry for this platform, or an empty appID, ads stay uninitialized and the
		// listener is never added.
		if(temp == null)
			return;
			
		appID = temp.appID;
		if(string.IsNullOrEmpty(appID))
			return;
	
		Advertisement.Initialize (appID, false);

		EventManager.AddListener(EVENT.ShowVideo, ShowVideo);
		

	}

	public void ShowVideo()
	{
		
		if(!IsAvail()) return;

		ShowOptions options = new ShowOptions();
		options.resultCallback = RequestReward;
		
		
		Advertisement.Show("rewardedVideo",options);
	
	}

	private void RequestReward(ShowResult result)
	{
		
		// Skipped and Failed results both broadcast false.
		if(result == ShowResult.Finished)
			EventManager.Broadcast(EVENT.FinishVideo,true);
		else
			EventManager.Broadcast(EVENT.FinishVideo,false);
	
		
	}



}



[System.Serializable]
public class Kiwi_Unity_Platform
{
	public RuntimePlatform platform = RuntimePlatform.Android;
	public string appID = string.Empty;
}
