// Stand-in for PlayFab's PlayFabClientAPI: each call the scripts make answers on the next frame from the backend
// stand-in's store (BackendStore), with the result or the error the service would give. Every call but the logins
// needs a login made earlier in this process, else it fails with NotAuthenticated.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// Every call here is answered from the local BackendStore through BackendStore.Send rather
    /// than sent as a web request to the title's endpoint, and PlayFabSettings.TitleId is never
    /// read, whereas the real SDK needs a TitleId before any call.
    /// </summary>
    public static class PlayFabClientAPI
    {
        // The PlayFabId of this process's last login; null before any.
        static string loggedIn;

        static LoginResult Login(BackendStore store, string kind, string id, bool? create)
        {
            if (string.IsNullOrEmpty(id)) throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
            LoginResult result = store.Login(kind + ":" + id, create == true);
            if (result.NewlyCreated && kind == "custom") store.Find(result.PlayFabId).customId = id;
            loggedIn = result.PlayFabId;
            return result;
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            BackendStore.Send(request, customData, resultCallback, errorCallback, store => Login(store, "android", request.AndroidDeviceId, request.CreateAccount));
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            BackendStore.Send(request, customData, resultCallback, errorCallback, store => Login(store, "ios", request.DeviceId, request.CreateAccount));
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            BackendStore.Send(request, customData, resultCallback, errorCallback, store => Login(store, "custom", request.CustomId, request.CreateAccount));
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            // The access token itself is used as the account key, so a different token reaches a
            // different account; the service instead resolves the Google account behind the token.
            BackendStore.Send(request, customData, resultCallback, errorCallback, store => Login(store, "google", request.AccessToken, request.CreateAccount));
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            BackendStore.Send(request, customData, resultCallback, errorCallback, store => Login(store, "gamecenter", request.PlayerId, request.CreateAccount));
        }

        // One custom id per account, and one account per custom id.
        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            // LinkCustomIDRequest.ForceLink is never read here, so a custom id claimed by another
            // account always fails with LinkedAccountAlreadyClaimed; the service, when ForceLink
            // is true, moves the id to the calling account.
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                if (string.IsNullOrEmpty(request.CustomId)) throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                string key = "custom:" + request.CustomId;
                string owner;
                if (store.accounts.TryGetValue(key, out owner) && owner != me && store.Find(owner) != null)
                    throw BackendStore.Error(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "Another user is already linked to this custom id");
                if (!string.IsNullOrEmpty(p.customId) && p.customId != request.CustomId)
                    throw BackendStore.Error(PlayFabErrorCode.AccountAlreadyLinked, "The account is already linked to a custom id");
                store.accounts[key] = me;
                p.customId = request.CustomId;
                return new LinkCustomIDResult();
            });
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                UserAccountInfo info = new UserAccountInfo
                {
                    PlayFabId = me,
                    Created = p.created,
                    TitleInfo = new UserTitleInfo { DisplayName = p.displayName, Created = p.created }
                };
                if (!string.IsNullOrEmpty(p.customId)) info.CustomIdInfo = new UserCustomIdInfo { CustomId = p.customId };
                return new GetAccountInfoResult { AccountInfo = info };
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                string name = request.DisplayName;
                if (name == null || name.Length < 3 || name.Length > 25) throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                string owner = store.FindByDisplayName(name);
                if (owner != null && owner != me) throw BackendStore.Error(PlayFabErrorCode.NameNotAvailable, "Name not available");
                p.displayName = name;
                return new UpdateUserTitleDisplayNameResult { DisplayName = name };
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.WriteData(store.Me(me), request.Data, request.Permission == UserDataPermission.Public);
                return new UpdateUserDataResult();
            });
        }

        // Another player's data: only its public records.
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                bool other = !string.IsNullOrEmpty(request.PlayFabId) && request.PlayFabId != me;
                if (other)
                {
                    p = store.Find(request.PlayFabId);
                    if (p == null) throw BackendStore.Error(PlayFabErrorCode.AccountNotFound, "User not found");
                }
                Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
                foreach (KeyValuePair<string, BackendStore.DataValue> kv in store.ReadData(p, request.Keys, other))
                {
                    data[kv.Key] = new UserDataRecord
                    {
                        Value = kv.Value.value,
                        LastUpdated = kv.Value.lastUpdated,
                        Permission = kv.Value.permission == "Public" ? UserDataPermission.Public : UserDataPermission.Private
                    };
                }
                return new GetUserDataResult { Data = data };
            });
        }

        // A statistic keeps the highest value sent, as the game's title sets its score statistic up.
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                if (request.Statistics != null)
                {
                    foreach (StatisticUpdate s in request.Statistics)
                    {
                        if (string.IsNullOrEmpty(s.StatisticName)) throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                        int old;
                        if (!p.statistics.TryGetValue(s.StatisticName, out old) || s.Value > old)
                            p.statistics[s.StatisticName] = s.Value;
                    }
                }
                return new UpdatePlayerStatisticsResult();
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                List<PlayerLeaderboardEntry> board = store.Board(request.StatisticName, store.players.Keys, false);
                return new GetLeaderboardResult { Leaderboard = BackendStore.Page(board, request.StartPosition, request.MaxResultsCount) };
            });
        }

        // The entries around the player (counted 0 and placed last when it has no value), the player in the middle.
        public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest request, Action<GetLeaderboardAroundCurrentUserResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                List<PlayerLeaderboardEntry> board = store.Board(request.StatisticName, store.players.Keys, false);
                int index = board.FindIndex(e => e.PlayFabId == me);
                if (index < 0)
                {
                    index = board.Count;
                    board.Add(new PlayerLeaderboardEntry { PlayFabId = me, DisplayName = p.displayName, StatValue = 0, Position = index });
                }
                int count = Math.Min(Math.Max(request.MaxResultsCount ?? 10, 0), 100);
                int start = Math.Max(Math.Min(index - (count - 1) / 2, board.Count - count), 0);
                return new GetLeaderboardAroundCurrentUserResult { Leaderboard = BackendStore.Page(board, start, count) };
            });
        }

        // The player and its friends, those without a value counted 0.
        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                List<string> ids = new List<string> { me };
                ids.AddRange(p.friends.Keys);
                List<PlayerLeaderboardEntry> board = store.Board(request.StatisticName, ids, true);
                return new GetLeaderboardResult { Leaderboard = BackendStore.Page(board, request.StartPosition, request.MaxResultsCount) };
            });
        }

        // Friendship is one way: the friend goes on the player's list only.
        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                string id = null;
                if (!string.IsNullOrEmpty(request.FriendPlayFabId))
                {
                    if (store.Find(request.FriendPlayFabId) != null) id = request.FriendPlayFabId;
                }
                else if (!string.IsNullOrEmpty(request.FriendTitleDisplayName))
                {
                    id = store.FindByDisplayName(request.FriendTitleDisplayName);
                }
                if (id == null || id == me) throw BackendStore.Error(PlayFabErrorCode.AccountNotFound, "User not found");
                if (p.friends.ContainsKey(id)) throw BackendStore.Error(PlayFabErrorCode.UsersAlreadyFriends, "Users are already friends");
                p.friends[id] = new List<string>();
                return new AddFriendResult { Created = true };
            });
        }

        public static void RemoveFriend(RemoveFriendRequest request, Action<RemoveFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me).friends.Remove(request.FriendPlayFabId ?? string.Empty);
                return new RemoveFriendResult();
            });
        }

        public static void SetFriendTags(SetFriendTagsRequest request, Action<SetFriendTagsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                if (request.FriendPlayFabId == null || !p.friends.ContainsKey(request.FriendPlayFabId))
                    throw BackendStore.Error(PlayFabErrorCode.AccountNotFound, "User not found");
                p.friends[request.FriendPlayFabId] = request.Tags == null ? new List<string>() : new List<string>(request.Tags);
                return new SetFriendTagsResult();
            });
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                List<FriendInfo> friends = new List<FriendInfo>();
                foreach (KeyValuePair<string, List<string>> kv in store.Me(me).friends)
                {
                    BackendStore.Player f = store.Find(kv.Key);
                    if (f == null) continue;
                    friends.Add(new FriendInfo
                    {
                        FriendPlayFabId = kv.Key,
                        TitleDisplayName = f.displayName,
                        Tags = new List<string>(kv.Value ?? new List<string>())
                    });
                }
                return new GetFriendsListResult { Friends = friends };
            });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                Dictionary<string, string> data = new Dictionary<string, string>();
                foreach (KeyValuePair<string, JToken> kv in store.titleData)
                {
                    if (request.Keys != null && request.Keys.Count > 0 && !request.Keys.Contains(kv.Key)) continue;
                    data[kv.Key] = BackendStore.Text(kv.Value);
                }
                return new GetTitleDataResult { Data = data };
            });
        }

        // Newest first, at most Count (10 when not given).
        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                List<TitleNewsItem> news = new List<TitleNewsItem>();
                foreach (BackendStore.News n in store.news)
                {
                    news.Add(new TitleNewsItem { NewsId = n.newsId, Title = BackendStore.Text(n.title), Body = n.body, Timestamp = n.timestamp });
                }
                news.Sort((a, b) => b.Timestamp.CompareTo(a.Timestamp));
                int count = Math.Max(request.Count ?? 10, 0);
                if (news.Count > count) news.RemoveRange(count, news.Count - count);
                return new GetTitleNewsResult { News = news };
            });
        }

        // A code pays once: its items go to the player, and it moves to usedCoupons.
        public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = store.Me(me);
                string code = request.CouponCode ?? string.Empty;
                List<string> items;
                if (!store.coupons.TryGetValue(code, out items) || store.usedCoupons.ContainsKey(code))
                    throw BackendStore.Error(PlayFabErrorCode.CouponCodeNotFound, "Coupon code not found");
                store.usedCoupons[code] = me;
                List<ItemInstance> granted = new List<ItemInstance>();
                foreach (string item in items ?? new List<string>())
                {
                    p.items.Add(item);
                    granted.Add(new ItemInstance { ItemId = item });
                }
                return new RedeemCouponResult { GrantedItems = granted };
            });
        }

        // No store stands behind the stand-in, so no receipt is valid.
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send<ValidateGooglePlayPurchaseResult>(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                throw BackendStore.Error(PlayFabErrorCode.InvalidReceipt, "Receipt is not valid");
            });
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            // Like the Google Play validation above, every receipt is rejected here, while the
            // service checks the receipt with Apple.
            BackendStore.Send<ValidateIOSReceiptResult>(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                throw BackendStore.Error(PlayFabErrorCode.InvalidReceipt, "Receipt is not valid");
            });
        }

        public static void ReportPlayer(ReportPlayerClientRequest request, Action<ReportPlayerClientResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                store.reports.Add(new BackendStore.Report { reporterId = me, reporteeId = request.ReporteeId, comment = request.Comment, time = store.Clock() });
                return new ReportPlayerClientResult();
            });
        }

        public static void WriteTitleEvent(WriteTitleEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                if (string.IsNullOrEmpty(request.EventName)) throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                store.events.Add(new BackendStore.Event { playFabId = me, name = request.EventName, time = store.Clock() });
                return new WriteEventResponse();
            });
        }

        // The title's cloud script functions: currentTime answers {"currentTime": seconds since 1970 UTC on the
        // store's clock}; updateRequestFriend (below) answers with no FunctionResult, as does any other name.
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            // Only the two function names below are handled, and their behaviour is written here;
            // the service instead runs whatever functions the title has published as server-side
            // CloudScript.
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                ExecuteCloudScriptResult result = new ExecuteCloudScriptResult { FunctionName = request.FunctionName };
                if (request.FunctionName == "currentTime")
                {
                    double seconds = (store.Clock() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                    result.FunctionResult = new JObject { ["currentTime"] = seconds };
                }
                else if (request.FunctionName == "updateRequestFriend")
                {
                    UpdateRequestFriend(store, me, JObject.FromObject(request.FunctionParameter ?? new object()));
                }
                return result;
            });
        }

        // updateRequestFriend {PlayFabId, Key, Data}: writes the friend request list Key (a key ending
        // "_request_friend") of player PlayFabId, public. Of the list Data ({"FriendList": [...]}) it takes the
        // caller's own entry only: that entry replaces the caller's entry in the stored list (or goes last), and
        // when Data has none the caller's entry is taken out. Every other stored entry stays as it is.
        static void UpdateRequestFriend(BackendStore store, string me, JObject args)
        {
            BackendStore.Player p = store.Find((string)args["PlayFabId"]);
            if (p == null) throw BackendStore.Error(PlayFabErrorCode.AccountNotFound, "User not found");
            string key = (string)args["Key"];
            if (key == null || !key.EndsWith("_request_friend")) throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
            BackendStore.DataValue old;
            JArray list = FriendList(p.data.TryGetValue(key, out old) ? old.value : null);
            JToken mine = null;
            foreach (JToken e in FriendList((string)args["Data"]))
            {
                if (IsEntryOf(e, me)) mine = e;
            }
            int at = list.Count;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!IsEntryOf(list[i], me)) continue;
                list.RemoveAt(i);
                at = i;
            }
            if (mine != null) list.Insert(at, mine);
            store.WriteData(p, new Dictionary<string, string> { [key] = new JObject { ["FriendList"] = list }.ToString(Newtonsoft.Json.Formatting.None) }, true);
        }

        // The FriendList array of a friend request list's JSON text (empty for no text or no array).
        static JArray FriendList(string text)
        {
            if (string.IsNullOrEmpty(text)) return new JArray();
            try
            {
                JObject o = JToken.Parse(text) as JObject;
                return (o == null ? null : o["FriendList"] as JArray) ?? new JArray();
            }
            catch (Newtonsoft.Json.JsonException)
            {
                throw BackendStore.Error(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
            }
        }

        static bool IsEntryOf(JToken entry, string playFabId)
        {
            JObject o = entry as JObject;
            JValue id = o == null ? null : o["PlayFabId"] as JValue;
            return id != null && id.Value as string == playFabId;
        }

        // The address of the file Key in the content folder beside the store file (whether or not it is there).
        public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            string me = loggedIn;
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                store.Me(me);
                string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayFabSettings.BackendFile)), "content");
                return new GetContentDownloadUrlResult { URL = "file://" + Path.Combine(folder, request.Key ?? string.Empty) };
            });
        }
    }
}
