// Stand-in for the Android native plug-in's Google Play Games connection (GooglePlayConnection,
// GooglePlayConnectionResult): Connect signs this device's local player in on the next frame.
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

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		if (IsConnected || connecting)
			return;

		connecting = true;
		Engine.Post(() =>
		{
			connecting = false;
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
