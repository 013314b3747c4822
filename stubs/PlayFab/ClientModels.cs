// Stand-in for PlayFab's client models (PlayFab.ClientModels): the requests and results of the client calls the
// scripts make, with the fields the scripts and the backend stand-in read and write.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// The types are plain data with no methods: a script fills a request and its callback gets the
    /// matching result, on which BackendStore.Send sets the Request and CustomData inherited from
    /// PlayFabResultCommon.
    /// </summary>
    public enum UserDataPermission
    {
        Private,
        Public
    }

    // Logins
    public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string AndroidDeviceId;
        public string AndroidDevice;
        public string OS;
        public bool? CreateAccount;
    }

    public class LoginWithIOSDeviceIDRequest : PlayFabRequestCommon
    {
        public string DeviceId;
        public string DeviceModel;
        public string OS;
        public bool? CreateAccount;
    }

    public class LoginWithCustomIDRequest : PlayFabRequestCommon
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginWithGoogleAccountRequest : PlayFabRequestCommon
    {
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginWithGameCenterRequest : PlayFabRequestCommon
    {
        public string PlayerId;
        public bool? CreateAccount;
    }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class LinkCustomIDRequest : PlayFabRequestCommon
    {
        public string CustomId;
    }

    public class LinkCustomIDResult : PlayFabResultCommon
    {
    }

    // Account
    public class GetAccountInfoRequest : PlayFabRequestCommon
    {
    }

    public class GetAccountInfoResult : PlayFabResultCommon
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public DateTime Created;
        public UserCustomIdInfo CustomIdInfo;
        public UserTitleInfo TitleInfo;
    }

    public class UserCustomIdInfo
    {
        public string CustomId;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
        public DateTime Created;
    }

    public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon
    {
        public string DisplayName;
    }

    // User data
    public class UpdateUserDataRequest : PlayFabRequestCommon
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult : PlayFabResultCommon
    {
    }

    public class GetUserDataRequest : PlayFabRequestCommon
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class GetUserDataResult : PlayFabResultCommon
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
        public UserDataPermission? Permission;
    }

    // Statistics and leaderboards
    public class UpdatePlayerStatisticsRequest : PlayFabRequestCommon
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult : PlayFabResultCommon
    {
    }

    public class GetLeaderboardRequest : PlayFabRequestCommon
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class GetFriendLeaderboardRequest : PlayFabRequestCommon
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardResult : PlayFabResultCommon
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundCurrentUserRequest : PlayFabRequestCommon
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundCurrentUserResult : PlayFabResultCommon
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position;
    }

    // Friends
    public class AddFriendRequest : PlayFabRequestCommon
    {
        public string FriendPlayFabId;
        public string FriendTitleDisplayName;
    }

    public class AddFriendResult : PlayFabResultCommon
    {
        public bool Created;
    }

    public class RemoveFriendRequest : PlayFabRequestCommon
    {
        public string FriendPlayFabId;
    }

    public class RemoveFriendResult : PlayFabResultCommon
    {
    }

    public class SetFriendTagsRequest : PlayFabRequestCommon
    {
        public string FriendPlayFabId;
        public List<string> Tags;
    }

    public class SetFriendTagsResult : PlayFabResultCommon
    {
    }

    public class GetFriendsListRequest : PlayFabRequestCommon
    {
    }

    public class GetFriendsListResult : PlayFabResultCommon
    {
        public List<FriendInfo> Friends;
    }

    public class FriendInfo
    {
        public string FriendPlayFabId;
        public string TitleDisplayName;
        public List<string> Tags;
    }

    // Title
    public class GetTitleDataRequest : PlayFabRequestCommon
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult : PlayFabResultCommon
    {
        public Dictionary<string, string> Data;
    }

    public class GetTitleNewsRequest : PlayFabRequestCommon
    {
        public int? Count;
    }

    public class GetTitleNewsResult : PlayFabResultCommon
    {
        public List<TitleNewsItem> News;
    }

    public class TitleNewsItem
    {
        public string NewsId;
        public string Title;
        public string Body;
        public DateTime Timestamp;
    }

    // Coupons and purchases
    public class RedeemCouponRequest : PlayFabRequestCommon
    {
        public string CouponCode;
    }

    public class RedeemCouponResult : PlayFabResultCommon
    {
        public List<ItemInstance> GrantedItems;
    }

    public class ItemInstance
    {
        public string ItemId;
    }

    public class ValidateGooglePlayPurchaseRequest : PlayFabRequestCommon
    {
        public string ReceiptJson;
        public string Signature;
    }

    public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon
    {
    }

    public class ValidateIOSReceiptRequest : PlayFabRequestCommon
    {
        public string ReceiptData;
    }

    public class ValidateIOSReceiptResult : PlayFabResultCommon
    {
    }

    // Reports, events, cloud script, content
    public class ReportPlayerClientRequest : PlayFabRequestCommon
    {
        public string ReporteeId;
        public string Comment;
    }

    public class ReportPlayerClientResult : PlayFabResultCommon
    {
    }

    public class WriteTitleEventRequest : PlayFabRequestCommon
    {
        public string EventName;
    }

    public class WriteEventResponse : PlayFabResultCommon
    {
    }

    public class ExecuteCloudScriptRequest : PlayFabRequestCommon
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult : PlayFabResultCommon
    {
        public string FunctionName;
        public object FunctionResult;
    }

    public class GetContentDownloadUrlRequest : PlayFabRequestCommon
    {
        public string Key;
    }

    public class GetContentDownloadUrlResult : PlayFabResultCommon
    {
        public string URL;
    }
}
