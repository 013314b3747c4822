/*
 * Configures the PlayFab admin API for the server chosen in the inspector and, on Start, fetches
 * one player's user data. Init runs once per instance. It picks the title id and developer secret
 * key, with BETA and REAL sharing the real values, writes them into PlayFabSettings, and turns off
 * logging and keep-alive. Instance creates a new GameObject with this component when the getter
 * has not yet made one.
 */
using PlayFab;
using PlayFab.AdminModels;
using UnityEngine;

public class PlayFabServer : MonoBehaviour {

	/// <summary>
	/// Static and overwritten by Init, so the key of the most recently initialised instance is the
	/// one in use.
	/// </summary>
	public static string xSecretKey = "YOUR_ALPHA_SECRET_KEY";

	public enum SERVER
	{
		ALPHA,
		BETA,
		REAL
	}

	private static PlayFabServer instance;
	public SERVER server;

	public static PlayFabServer Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("PlayFabServer").AddComponent<PlayFabServer>();
			}
			return instance;
		}
	}

	string titleId;

	bool isInit = false;

	public string alphaTitleId = string.Empty;
	public string alphaSecretKey = "YOUR_ALPHA_SECRET_KEY";

	public string realTitleId = string.Empty;
	public string realSecretKey = "YOUR_REAL_SECRET_KEY";

	public UserAccountInfo accountInfo { get; set; }

	void Start()
	{
		Init();
		// Init must run first so the title id and secret key are set before the admin request is
		// sent.
		RequestGetUserData("PLAYER_ID_PLACEHOLDER");
	}

	public void Init()
	{
		if (isInit)
			return;

		isInit = true;
		switch (server)
		{
			case SERVER.ALPHA:
				xSecretKey = alphaSecretKey;
				PlayFabSettings.TitleId = alphaTitleId;
				break;
			case SERVER.BETA:
				xSecretKey = realSecretKey;
				PlayFabSettings.TitleId = realTitleId;
				break;
			case SERVER.REAL:
				xSecretKey = realSecretKey;
				PlayFabSettings.TitleId = realTitleId;
				break;
		}

		PlayFabSettings.DeveloperSecretKey = xSecretKey;
		PlayFabSettings.LogLevel = PlayFabLogLevel.None;
		PlayFabSettings.RequestKeepAlive = false;
	}

	void RequestGetUserData(string id)
	{
		// A null or empty id sends no request.
		if (string.IsNullOrEmpty(id))
			return;

		var req = new GetUserDataRequest()
		{
			PlayFabId = id
		};
		PlayFabAdminAPI.GetUserData(req, ResponseGetUserData, Error);
	}
	void ResponseGetUserData(GetUserDataResult result)
	{

	}
	void Error(PlayFabError error)
	{

	}
}
