using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

#if UNITY_ANDROID || UNITY_IOS
using System.Security.Cryptography;
#endif

using PlayFab;
using PlayFab.ClientModels;



using JsonFx.Json;

public class PlayFabManager : MonoBehaviour
{
	private static PlayFabManager instance = null;


	public UserAccountInfo accountInfo { get; set; }
	bool isInit {get;set;}

	public bool IsLogin {get;set;}
	public string display_name {get;set;}

	public string AndroidDeviceId
	{
		set
		{
			PlayerPrefs.SetString("AndroidDeviceID", value);
		}
		get
		{
			return PlayerPrefs.GetString("AndroidDeviceID", UniqueID.GetDeviceID());
		}
	}
	public string IOSDeviceId
	{
		set
		{
			PlayerPrefs.SetString("IOSDeviceID", value);
		}
		get
		{
			return PlayerPrefs.GetString("IOSDeviceID", UniqueID.GetDeviceID());
		}
	}

	public string CustomId
	{
		set
		{
			PlayerPrefs.SetString("CustomID", value);
		}
		get
		{
			return PlayerPrefs.GetString("CustomID", string.Empty);
		}
	}

	public bool IsSameCustomId()
	{
		if(accountInfo == null) return false;
		if(accountInfo.CustomIdInfo == null) return false;
		if(accountInfo.CustomIdInfo.CustomId == CustomId) return true;
		return false;
	}

	public string PlayFabId
	{
		set
		{
			PlayerPrefs.SetString("PlayFabId", value);
		}
		get
		{
			return PlayerPrefs.GetString("PlayFabId", string.Empty);
		}
	}

	public string GameCenterId
	{
	    get
		{
			if(GameCenterManager.Player == null) return string.Empty;
			return GameCenterManager.Player.Id;
		}
	}
	public string GooglePlayId
	{
	    get
		{
			if(GooglePlayManager.instance.player == null) return string.Empty;
			return GooglePlayManager.instance.player.playerId;
		}
	}
	public string GoogleAuthToken
	{
	    get
		{
			return GooglePlayManager.instance.loadedAuthToken;
		}
	}



	public bool IsLoginPlatform
	{
		get
		{
			if(server == SERVER.ALPHA)
			{
				return IsSameCustomId();
			}

			switch(Application.platform)
			{
				case RuntimePlatform.Android:
					if(string.IsNullOrEmpty(GooglePlayId)) return false;
					return true;
				case RuntimePlatform.IPhonePlayer:
					if(string.IsNullOrEmpty(GameCenterId)) return false;
					return true;
				default:
					return IsSameCustomId();
			}
		}
	}





	public enum SERVER
	{
		ALPHA,
		BETA,
		REAL
	}
	public SERVER server;

	public static PlayFabManager Instance
	{
        get
        {
            if(null == instance) {
				instance = new GameObject("PlayFabManager").AddComponent<PlayFabManager>();
            }
            return instance;
        }
    }


	public virtual void Init()
	{
		if(isInit) return;
		isInit = true;
		if(linkList == null) return;

		currentLink = linkList.Find(delegate (PlayFabLink PlayFabLink) {
			return PlayFabLink.server == server;
		});
		if(currentLink == null) return;
		
		PlayFabSettings.TitleId = currentLink.titleId;
		PlayFabSettings.LogLevel = PlayFabLogLevel.None;
	}
	void Awake()
    {
        if (null != instance) return;
        instance = this;
        if (gameObject.transform.root == gameObject.transform)
			DontDestroyOnLoad(gameObject);
		Init();
    }

	private string LOG_PREFIX = "# PlayFab >> ";
	public List<PlayFabLink> linkList;
	PlayFabLink currentLink;
	float fps;
	float fps_min = 100;
	void Update()
	{
		if(server == SERVER.ALPHA)
		{
			fps = 1.0f/Time.deltaTime;
			if(fps < 40 && fps < fps_min) fps_min = fps;
		}
	}

	void OnGUI()
	{
		if (server == SERVER.ALPHA)
		{
			GUIStyle textStyle = new GUIStyle();
			textStyle.fontSize = 10;
			textStyle.normal.textColor = Color.white;
			GUI.Label(new Rect(0, Screen.height-15, 200, 10), string.Format("ALPHA fps:{0}, min:{1}", (int)fps, (int)fps_min), textStyle);
		}
		else if (server == SERVER.BETA)
		{
			GUIStyle textStyle = new GUIStyle();
			textStyle.fontSize = 10;
			textStyle.normal.textColor = Color.white;
			GUI.Label(new Rect(0, Screen.height-15, 200, 10), "BETA", textStyle);
		}
	}
	public void LoginFirst()
	{
		if(IsLogin) return;

		if(! string.IsNullOrEmpty(CustomId))
		{
			RequestLoginWithCustomID(CustomId, false);
		}
		else
		{
			LoginSecond();
		}
	}

	void LoginSecond()
	{
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				RequestLoginWithAndroidDeviceID(true);
				break;
			case RuntimePlatform.IPhonePlayer:
				RequestLoginWithIOSDeviceID(true);
				break;
			default:
				RequestLoginWithAndroidDeviceID(true);
				break;

		}




		
	}

	public void RequestLoginWithAndroidDeviceID(bool CreateAccount)
    {
        PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest
        {
            AndroidDeviceId = AndroidDeviceId,
            AndroidDevice = SystemInfo.deviceName,
            OS = SystemInfo.operatingSystem,
            CreateAccount = CreateAccount
        }, ResponseLogin, ResponseLoginError);
    }

    public void RequestLoginWithIOSDeviceID(bool CreateAccount)
    {
        PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest
        {
            DeviceId = IOSDeviceId,
            DeviceModel = SystemInfo.deviceName,
            OS = SystemInfo.operatingSystem,
            CreateAccount = CreateAccount
        }, ResponseLogin, ResponseLoginError);
    }

    private void ResponseLogin(LoginResult result)
    {
		IsLogin = true;
		PlayFabId = result.PlayFabId;
		RequestGetAccountInfo();
		
		Test();

		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.LoginResult);
	}
    private void ResponseLoginError(PlayFabError error)
    {
		IsLogin = false;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.LoginResult);
	}




	// ---------------------------
	public void LoginPlatform()
	{
		if(server == SERVER.ALPHA)
		{
			RequestLoginWithCustomID2(PlayFabId, true);
			return;
		}

		// 알파가 아닐때
		switch(Application.platform)
		{
			case RuntimePlatform.Android:
				if(IsLoginPlatform)
				{
					RequestGoogleLoadToken();
				}
				break;
			case RuntimePlatform.IPhonePlayer:
				if(IsLoginPlatform)
				{
					RequestLoginWithGameCenter(GameCenterId, true);
				}
				break;
			default:
				RequestLoginWithCustomID2(PlayFabId, true);
				break;
		}
	}

	private void RequestGoogleLoadToken()
	{
		GooglePlayManager.ActionOAuthTokenLoaded += ResponseGoogleLoadToken;
		GooglePlayManager.Instance.LoadToken();
	}
	private void ResponseGoogleLoadToken(string token)
	{
		GooglePlayManager.ActionOAuthTokenLoaded -= ResponseGoogleLoadToken;
		RequestLoginWithGoogleAccount(GoogleAuthToken, true);
	}

	public void RequestLoginWithGoogleAccount(string AccessToken, bool CreateAccount)
    {
		if(string.IsNullOrEmpty(AccessToken)) return;
		if(Application.platform != RuntimePlatform.Android) return;
		
        PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest
        {
            AccessToken = AccessToken,
            CreateAccount = CreateAccount
        }, ResponsePlaformLogin, ResponseLoginPlaformError);
    }

	public void RequestLoginWithGameCenter(string PlayerId, bool CreateAccount)
    {
		if(string.IsNullOrEmpty(PlayerId)) return;
		if(Application.platform != RuntimePlatform.IPhonePlayer) return;

        PlayFabClientAPI.LoginWithGameCenter(new LoginWithGameCenterRequest
        {
			CreateAccount = CreateAccount,
			PlayerId = PlayerId
        }, ResponsePlaformLogin, ResponseLoginPlaformError);
    }
	private void ResponsePlaformLogin(LoginResult result)
    {
		IsLogin = true;
		PlayFabId = result.PlayFabId;
		CustomId = PlayFabId;

		RequestLinkCustomID();
		RequestGetAccountInfo();

		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.LoginPlatformResult);
	}
    private void ResponseLoginPlaformError(PlayFabError error)
    {
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.LoginPlatformResult);
	}

	public void RequestLoginWithCustomID(string CustomId, bool CreateAccount)
    {
		if(string.IsNullOrEmpty(CustomId)) return;
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
        {
            CustomId = CustomId,
            CreateAccount = CreateAccount
        }, ResponseLogin, ErrorRequestLoginWithCustomID);
    }
	void ErrorRequestLoginWithCustomID(PlayFabError error)
	{
		LoginSecond();
	}

	public void RequestLinkCustomID()
    {
		if(string.IsNullOrEmpty(CustomId)) return;

        PlayFab.PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest
        {
            CustomId = CustomId
        }, ResponseLinkCustomID, OnError);
    }
	void ResponseLinkCustomID(LinkCustomIDResult result)
	{

	}

	public void RequestLoginWithCustomID2(string CustomId, bool CreateAccount)
    {
		if(string.IsNullOrEmpty(CustomId)) return;
        PlayFabClientAPI.LoginWithCustomID(new PlayFab.ClientModels.LoginWithCustomIDRequest
        {
            CustomId = CustomId,
            CreateAccount = CreateAccount
        }, ResponsePlaformLogin, ResponseLoginPlaformError);
    }
	
	void Test()
	{
	}






	public void RequestUpdateUserData(string key, string data)
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}
		if(string.IsNullOrEmpty(key) || string.IsNullOrEmpty(data)) return;

        UpdateUserDataRequest request = new UpdateUserDataRequest();
		Dictionary<string, string> NewData = new Dictionary<string, string>();
		NewData[key] = data;
		request.Data = NewData;
		request.Permission = UserDataPermission.Public;
        PlayFabClientAPI.UpdateUserData(request, ResponseUpdateUserData, OnError, data);
    }

	void ResponseUpdateUserData(UpdateUserDataResult result)
    {
		if(result.CustomData != null)
		{
			EventManager.Broadcast<string>(PlayFabCustom.EVENT.SaveGame, (string)result.CustomData);
		}
	}

    public void RequestGetUserData(object custom_data)
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}

		GetUserDataRequest request = new GetUserDataRequest();
		if(custom_data is PlayFabData)
		{
			PlayFabData temp = (PlayFabData)custom_data;
			if(temp.Kind == PlayFabData.KIND.Get_Friends)
			{
				request.PlayFabId = temp.Data;
			}
		}

        PlayFabClientAPI.GetUserData(request, ResponseGetUserData, OnError, custom_data);
    }

	void ResponseGetUserData(GetUserDataResult result)
    {
		if(result.CustomData == null)
		if (result.Data.ContainsKey(request_friend_key) && !string.IsNullOrEmpty(result.Data[request_friend_key].Value))
		{
			try
			{
				PlayFabCenter.requestFriendsList = JsonReader.Deserialize<PlayfabRequestAddFriendList>(result.Data[request_friend_key].Value);
				PlayFabCenter.SortrequestFriendsList();
			}
			catch(Exception ex)
			{
			}
		}
		
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetUserDataResult, result);
	}

    public void RequestUpdatePlayerStatistics(string key, int score)
    {
		if(! IsLogin)
		{
			return;
		}

        var request = new UpdatePlayerStatisticsRequest {
            // request.Statistics is a list, so multiple StatisticUpdate objects can be defined if required.
            Statistics = new List<StatisticUpdate> {
                new StatisticUpdate {StatisticName = key, Value = score}
            }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(request, ResponseUpdatePlayerStatistics, OnError, key);
    }

	void ResponseUpdatePlayerStatistics(UpdatePlayerStatisticsResult result)
    {
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.UpdatePlayerStatistics);
		if(result.CustomData != null)
		{
			RequestGetLeaderboardAroundCurrentUser((string)result.CustomData, 1);
		}
	}


    public void RequestGetLeaderboard(string StatisticName, int StartPosition, int MaxResultsCount)
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest
        {
            MaxResultsCount = MaxResultsCount,
            StartPosition = StartPosition,
            StatisticName = StatisticName
        }, ResponseGetLeaderboard, OnError);
    }

	void ResponseGetLeaderboard(GetLeaderboardResult result)
    {
		if(result.Leaderboard == null) return;
		PlayFabCenter.topScoreList = result.Leaderboard;
		PlayFabCenter.topScore_update = true;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetLeaderBoard);
	}

	public void RequestGetLeaderboardAroundCurrentUser(string StatisticName, int MaxResultsCount)
    {
		if(! IsLogin)
		{
			return;
		}
        PlayFabClientAPI.GetLeaderboardAroundCurrentUser(new GetLeaderboardAroundCurrentUserRequest
        {
			MaxResultsCount = MaxResultsCount,
            StatisticName = StatisticName
        }, ResponseGetLeaderboardAroundCurrentUser, OnError);
    }

	void ResponseGetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserResult result)
    {
		if (result.Leaderboard == null) return;
		PlayFabCenter.currentScore_update = true;
		PlayFabCenter.currentScoreList = result.Leaderboard;
		if (result.Leaderboard.Count > 0)
		{
			PlayFabCenter.currentScore = result.Leaderboard[0].StatValue;
		}
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetLeaderBoardAround);
	}



	public void RequestGetAccountInfo()
    {
		if(! IsLogin)
		{
			return;
		}
        var request = new GetAccountInfoRequest();
        PlayFabClientAPI.GetAccountInfo(request, ResponseGetAccountInfo, OnError);
    }

	void ResponseGetAccountInfo(GetAccountInfoResult result)
    {
		accountInfo = result.AccountInfo;
		display_name = accountInfo.TitleInfo.DisplayName;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetAccountInfo);
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.UpdateDisplayName, new PlayFabData(PlayFabData.KIND.None));
	}




    public void RequestUpdateUserTitleDisplayName(object custom)
    {
		if(! IsLogin) return;
		PlayFabData temp = (PlayFabData)custom;
		string name = temp.Data;
		if(string.IsNullOrEmpty(name)) return;
		if(name.Length < 3) return;
		if(name.Length > 25)
		{
			name = string.Format("{0}{1}", temp.Data.Substring(0,22), "...");
		}
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = name
        }, ResponseUpdateUserTitleDisplayName, ErrorUpdateUserTitleDisplayName, custom);
    }
    void ResponseUpdateUserTitleDisplayName(UpdateUserTitleDisplayNameResult result)
    {
		PlayFabData after = (PlayFabData)result.CustomData;

		display_name = result.DisplayName;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.UpdateDisplayName, after);
	}
	void ErrorUpdateUserTitleDisplayName(PlayFabError error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.UpdateDisplayNameFail);
	}


    public void RequestGetTitleNews(int Count)
    {
		if(! IsLogin) return;
        PlayFabClientAPI.GetTitleNews(new GetTitleNewsRequest
        {
          Count = Count
        }, ResponseGetTitleNews, OnError);
    }
    void ResponseGetTitleNews(GetTitleNewsResult result)
    {
		if (result.News == null) return;
		PlayFabCenter.titleNewsList = result.News;
		PlayFabCenter.titleNewsList.Sort(delegate (TitleNewsItem a, TitleNewsItem b) {
			return a.Timestamp.CompareTo(b.Timestamp);
		});
		EventManager.Broadcast<List<TitleNewsItem>>(PlayFabManager.RESPONSE_EVENT.GetTitleNewsList, result.News);
	}

	public void RequestGetTitleData(List<string> Keys = null)
    {
		if(! IsLogin) return;
		GetTitleDataRequest request = new GetTitleDataRequest();
		if(Keys != null)
		{
			request.Keys = Keys;
		}
		
        PlayFabClientAPI.GetTitleData(request, ResponseGetTitleData, OnError);
    }

	void ResponseGetTitleData(GetTitleDataResult result)
    {
		if (result.Data == null) return;
		PlayFabCenter.titleDataList = result.Data;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetTitleData);
	}




	public void RequestAddFriend(string playfabId)
    {
		if(! IsLogin) return;
        PlayFabClientAPI.AddFriend(new AddFriendRequest
        {
			FriendPlayFabId = playfabId
        }, ResponseAddFriend, ErrorResponseAddFriend);
    }
    void ResponseAddFriend(AddFriendResult result)
    {
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.AddFriendSuccess);
	}
	void ErrorResponseAddFriend(PlayFabError error)
	{
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.AddFriendFail, error.Error);
	}

	public void RequestAddFriendForDisplayName(string FriendTitleDisplayName)
    {
		if(! IsLogin) return;
        PlayFabClientAPI.AddFriend(new AddFriendRequest
        {
			FriendTitleDisplayName = FriendTitleDisplayName
        }, ResponseAddFriend, ErrorResponseAddFriend);
    }
    void ResponseAddFriendForDisplayName(AddFriendResult result)
    {
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.AddFriendSuccess);
	}

	public void RequestRemoveFriend(string playfabId)
    {
		if(! IsLogin) return;
        PlayFabClientAPI.RemoveFriend(new RemoveFriendRequest
        {
			FriendPlayFabId = playfabId
        }, ResponseRemoveFriend, OnError);
    }
    void ResponseRemoveFriend(RemoveFriendResult result)
    {
		RequestGetFriendsList();
	}

	public void RequestSetFriendTags(string playfabId, string tag)
    {
		if(! IsLogin) return;
		SetFriendTagsRequest request = new SetFriendTagsRequest();
		request.FriendPlayFabId = playfabId;
		request.Tags = new List<string>();
		request.Tags.Add(tag);
        PlayFabClientAPI.SetFriendTags(request, ResponseSetFriendTags, ErrorResponseSetFriendTags);
    }
	void ErrorResponseSetFriendTags(PlayFabError error)
	{
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.TagFriend);
	}
    void ResponseSetFriendTags(SetFriendTagsResult result)
    {
		RequestGetFriendsList();
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.TagFriend);
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.UpdateFriendsList);
	}

	public void RequestGetFriendsList()
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}
		GetFriendsListRequest request = new GetFriendsListRequest();


        PlayFabClientAPI.GetFriendsList(request, ResponseGetFriendsList, OnError);
    }
	void ResponseGetFriendsList(GetFriendsListResult result)
    {
		PlayFabCenter.friendsList = result.Friends;
		if(PlayFabCenter.friendsList != null)
		{
			PlayFabCenter.friendsList.Sort(delegate (FriendInfo a, FriendInfo b) {
				return string.Compare(a.TitleDisplayName, b.TitleDisplayName);
			});
		}
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetFriendsList);
	}





	public void RequestGetFriendLeaderboard(string StatisticName, int StartPosition, int MaxResultsCount)
    {
		if(! IsLogin) return;
        PlayFabClientAPI.GetFriendLeaderboard(new GetFriendLeaderboardRequest
        {
			StatisticName = StatisticName,
			StartPosition = StartPosition,
			MaxResultsCount = MaxResultsCount
        }, ResponseGetFriendLeaderboard, OnError);
    }

	void ResponseGetFriendLeaderboard(GetLeaderboardResult result)
    {
		PlayFabCenter.friendsScore_update = true;
		PlayFabCenter.friendsScoreList = result.Leaderboard;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetFriendLeaderBoard);
	}



	public void RequestRedeemCoupon(string CouponCode)
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}
        PlayFabClientAPI.RedeemCoupon(new RedeemCouponRequest
        {
			CouponCode = CouponCode
        }, ResponseRedeemCoupon, ErrorRedeemCoupon);
    }

	void ResponseRedeemCoupon(RedeemCouponResult result)
    {
		string itemjson = JsonWriter.Serialize(result.GrantedItems);
		if(result.GrantedItems == null || result.GrantedItems.Count == 0)
		{
			return;
		}
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.RedeemCouponSuccess, result.GrantedItems[0].ItemId);
	}
	void ErrorRedeemCoupon (PlayFabError error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.RedeemCouponFail, ((int)error.Error).ToString());
	}






	public void RequestValidateGooglePlayPurchase(string ReceiptJson, string Signature)
    {
		 if(! IsLogin) return;

		 PlayFabClientAPI.ValidateGooglePlayPurchase(new ValidateGooglePlayPurchaseRequest
        {
            ReceiptJson = ReceiptJson,
            Signature = Signature
        }, ResponseValidateGooglePlayPurchase, ErrorValidateGooglePlayPurchase);
    }

	void ResponseValidateGooglePlayPurchase(ValidateGooglePlayPurchaseResult result)
    {
	}
	void ErrorValidateGooglePlayPurchase (PlayFabError error)
	{
	}



	public void RequestValidateIOSReceipt(string ReceiptData)
    {
		 if(! IsLogin) return;

		 PlayFabClientAPI.ValidateIOSReceipt(new ValidateIOSReceiptRequest
        {
            ReceiptData = ReceiptData
        }, ResponseValidateIOSReceipt, ErrorValidateIOSReceipt);
    }

	void ResponseValidateIOSReceipt(ValidateIOSReceiptResult result)
    {
	}
	void ErrorValidateIOSReceipt (PlayFabError error)
	{
	}




	public void RequestReportPlayer(string id, string Comment)
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}
		if(string.IsNullOrEmpty(id) || string.IsNullOrEmpty(Comment)) return;
		ReportPlayerClientRequest request = new ReportPlayerClientRequest();
		request.ReporteeId = id;
		request.Comment = Comment;
        PlayFabClientAPI.ReportPlayer(request, ResponseReportPlayer, ErrorReportPlayer);
    }
	void ResponseReportPlayer(ReportPlayerClientResult result)
    {
		string json = JsonWriter.Serialize(result);
		ReportPlayerClientRequest request = (ReportPlayerClientRequest)result.Request;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.ReportPlayer, request.ReporteeId);
	}
	void ErrorReportPlayer(PlayFabError error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
	}
	
		void OnError(PlayFabError error)
	{
		EventManager.Broadcast(LoadingUI.EVENT.HIDE);
	}
	
	
	public void RequestSendAddFriend(string id)
    {
		PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId = id }, ResponseSendAddFriend, OnError);
    }

	void ResponseSendAddFriend(GetUserDataResult result)
    {
		GetUserDataRequest getUserDataRequest = (GetUserDataRequest)result.Request;
		
		// 불러온 유저의 요청목록
		PlayfabRequestAddFriendList data;
		// 친구 요청 목록이 있을때
		if (result.Data.ContainsKey(request_friend_key))
		{
			data = JsonReader.Deserialize<PlayfabRequestAddFriendList>(result.Data[request_friend_key].Value);
		}
		else // 친구 요청 목록이 없을때
		{
			data = new PlayfabRequestAddFriendList();
		}
		
		// 친구 요청을 받은 상대가 내 PlayFabId 를 이미 가지고 있는지
		PlayfabRequestAddFriendInfo item = data.FriendList.Find(delegate(PlayfabRequestAddFriendInfo PlayfabRequestAddFriendInfo){
			return PlayfabRequestAddFriendInfo.PlayFabId == PlayFabId;
		});
		if(item == null)
		{
			item = new PlayfabRequestAddFriendInfo();
			if(string.IsNullOrEmpty(accountInfo.TitleInfo.DisplayName))
			{
				item.DisplayName = string.Empty;
			}
			else
			{
				item.DisplayName = accountInfo.TitleInfo.DisplayName;
			}
			 
			item.PlayFabId = PlayFabId;
			data.FriendList.Add(item);
			RequestUpdateAddFriends(getUserDataRequest.PlayFabId, request_friend_key, JsonWriter.Serialize(data));
		}
    }

    public void RequestUpdateAddFriends(string id, string key, string data)
    {
		if(! IsLogin)
		{
			// 자동 로그인
			LoginFirst();
			EventManager.Broadcast(LoadingUI.EVENT.HIDE);
			return;
		}
		if(string.IsNullOrEmpty(key) || string.IsNullOrEmpty(data)) return;

		if(id == PlayFabId)
		{
	        UpdateUserDataRequest request = new UpdateUserDataRequest();
			Dictionary<string, string> NewData = new Dictionary<string, string>();
			NewData[key] = data;
			request.Data = NewData;
			request.Permission = UserDataPermission.Public;
	        PlayFabClientAPI.UpdateUserData(request, ResponseUpdateUserDataForFriends, OnError, key);
		}
		else
		{
			// Another player's list is written by the title's cloud script, which takes only my own entry from data.
			PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
			{
				FunctionName = "updateRequestFriend",
				FunctionParameter = new Dictionary<string, string> { { "PlayFabId", id }, { "Key", key }, { "Data", data } }
			}, ResponseUpdateUserDataForFriends, OnError, key);
		}
    }

	void ResponseUpdateUserDataForFriends(PlayFab.SharedModels.PlayFabResultCommon result)
    {
		EventManager.Broadcast(RESPONSE_EVENT.ResponseUpdateUserDataForFriends);
	}

	public void RequestSendAddFriendRemove(string friend_id)
    {
		PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId = PlayFabId }, ResponseSendAddFriendRemove, OnError, friend_id);
    }

	void ResponseSendAddFriendRemove(GetUserDataResult result)
    {
		PlayfabRequestAddFriendList data;
		if (result.Data.ContainsKey(request_friend_key))
		{
			data = JsonReader.Deserialize<PlayfabRequestAddFriendList>(result.Data[request_friend_key].Value);
		}
		else
		{
			data = new PlayfabRequestAddFriendList();
		}
		PlayFabCenter.requestFriendsList = data;
		PlayFabCenter.SortrequestFriendsList();

		string friend_id = (string)result.CustomData;
		// 친구 요청 목록
		PlayfabRequestAddFriendInfo item = data.FriendList.Find(delegate(PlayfabRequestAddFriendInfo PlayfabRequestAddFriendInfo){
				return PlayfabRequestAddFriendInfo.PlayFabId == friend_id;
			});
		if(item != null)
		{
			data.FriendList.Remove(item);
			RequestUpdateAddFriends(PlayFabId, request_friend_key, JsonWriter.Serialize(data));
		}
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.ResponseSendAddFriendRemove);
	}


    public void RequestCloudScript(string FunctionName)
    {
		PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
        {
          FunctionName = FunctionName
        }, ResponseCloudScript, OnError);
    }

	protected virtual void ResponseCloudScript(ExecuteCloudScriptResult result)
    {
		if(result.FunctionName == "currentTime")
		{
			try
			{
				PlayFabTime temp = JsonReader.Deserialize<PlayFabTime>(result.FunctionResult.ToString());
				PlayFabCenter.currentTime = temp.currentTime;
			}
			catch(Exception ex)
			{

			}
		}
		

		if(result.FunctionResult != null)
		{
			EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.CloudScript, result.FunctionName, result.FunctionResult);
		}
		
    }


	// content bucket
    public void RequestGetContentDownloadUrl(string Key)
    {
		PlayFabClientAPI.GetContentDownloadUrl(new GetContentDownloadUrlRequest
		{
			Key = Key
		}, ResponseGetContentDownloadUrl, OnError);
    }

	protected virtual void ResponseGetContentDownloadUrl ( GetContentDownloadUrlResult result )
    {
		GetContentDownloadUrlRequest request = (GetContentDownloadUrlRequest)result.Request;
		EventManager.Broadcast(PlayFabManager.RESPONSE_EVENT.GetContentDownloadUrl,request.Key ,result.URL);
    }




	public void RequestWriteTitleEvent(string EventName)
    {
        PlayFabClientAPI.WriteTitleEvent(new WriteTitleEventRequest
        {
            EventName = EventName
        }, ResponseWriteTitleEvent, OnError);
    }

	protected virtual void ResponseWriteTitleEvent(WriteEventResponse result)
    {
    }







	#region MSG
	public string request_friend_key
	{
		get
		{
			return string.Format("{0}_{1}", server.ToString(), "request_friend");
		}
	}
	#endregion MSG

	public string GetKey(string key)
	{
		return string.Format("{0}_{1}", server.ToString(), key);
	}


	public enum RESPONSE_EVENT : int {
		LoginResult,
		LoginPlatformResult,
		GetAccountInfo,
		UpdateDisplayName,
		UpdateDisplayNameFail,

		RedeemCouponSuccess,
		RedeemCouponFail,

		UpdatePlayerStatistics,
		GetLeaderBoard,
		GetLeaderBoardAround,
		GetFriendLeaderBoard,
		GetUserDataResult,
		GetTitleNewsList,
		GetTitleData,
		
		GetFriendsList,// 친구목록 불러오기 성공
		UpdateFriendsList,// 친구목록 데이터 업데이트
		ReportPlayer,
		
		AddFriendSuccess,
		AddFriendFail,
		TagFriend,
		ResponseSendAddFriendRemove,
		ResponseUpdateUserDataForFriends,

		GetContentDownloadUrl,
		
		CloudScript
	}
}
