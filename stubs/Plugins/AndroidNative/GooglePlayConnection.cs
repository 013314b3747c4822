// Stand-in for the Android native plug-in's Google Play Games connection (GooglePlayConnection,
// GooglePlayConnectionResult): Connect signs this device's local player in on the next frame, unless a test called
// FailNextConnect(). Off Android the plug-in has no native side, and Connect does nothing.
using System;
using UnityEngine;

public class GooglePlayConnectionResult
{
	public bool IsSuccess;

	public GooglePlayConnectionResult(bool isSuccess)
	{
		IsSuccess = isSuccess;
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;

	private bool connecting = false;
	private bool failNext = false;

	public bool IsConnected { get; private set; }

	// Test-only: the next sign-in fails.
	public static void FailNextConnect()
	{
		Instance.failNext = true;
	}

	public void Connect()
	{
		if (IsConnected || connecting || Application.platform != RuntimePlatform.Android)
			return;

		connecting = true;
		Engine.Post(() =>
		{
			connecting = false;
			if (failNext)
			{
				failNext = false;
				Debug.Log("Google Play sign-in failed");
				foreach (Action<GooglePlayConnectionResult> h in PluginHandlers.Alive(ActionConnectionResultReceived))
					h(new GooglePlayConnectionResult(false));
				return;
			}
			IsConnected = true;
			GooglePlayManager.Instance.SignIn();
			Debug.Log("Google Play signed in " + GooglePlayManager.Instance.player.playerId);

			foreach (Action<GooglePlayConnectionResult> h in PluginHandlers.Alive(ActionConnectionResultReceived))
				h(new GooglePlayConnectionResult(true));
			foreach (Action h in PluginHandlers.Alive(ActionPlayerConnected))
				h();
		});
	}
}
