// Stand-in for Unity Ads (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult): supported and
// ready once initialized; Show prints and reports the video as finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Unity Ads video shown " + placementId);
			Engine.Post(() =>
			{
				if (options != null && options.resultCallback != null)
				{
					foreach (Action<ShowResult> h in PluginHandlers.Alive(options.resultCallback))
						h(ShowResult.Finished);
				}
			});
		}
	}
}
