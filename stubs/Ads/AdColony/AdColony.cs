// Stand-in for the legacy AdColony 2.x plug-in: no ad is shown; every zone has a video available, and showing
// it reports the video as finished on the next frame through OnVideoFinished.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return true;
	}

	public static bool ShowVideoAd(string zoneId)
	{
		Debug.Log("AdColony video shown " + zoneId);
		Engine.Post(() =>
		{
			foreach (Action<bool> h in PluginHandlers.Alive(OnVideoFinished))
				h(true);
		});
		return true;
	}
}
