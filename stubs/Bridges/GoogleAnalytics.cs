// Stand-in for the Google Analytics plug-in: GoogleAnalytics.Client prints one line per call and sends nothing.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Client = new GoogleAnalytics();

	public void StartSession()
	{
		Debug.Log("GoogleAnalytics: StartSession");
	}

	public void SendScreenHit(string screenName)
	{
		Debug.Log("GoogleAnalytics: SendScreenHit " + screenName);
	}
}
