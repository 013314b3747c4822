// Stand-in for the PlayFab service itself: the small store the client and admin API stand-ins answer from.
// It is one JSON file at PlayFabSettings.BackendFile, shared by every device (process) that names it: it is
// re-read at the start of each call and written after each change. No file (or an empty one) is an empty store.
// Shape (every part may be left out; a person sets titleData, news and coupons by editing the file):
// {
//   "clockOffsetSeconds": 0,                 // added to the real UTC time to give the store's clock
//   "accounts": {                            // login key -> PlayFabId
//     "custom:CUSTOMID": "PLAYFABID", "android:DEVICEID": "...", "ios:DEVICEID": "...",
//     "google:ACCESSTOKEN": "...", "gamecenter:PLAYERID": "..."
//   },
//   "players": {
//     "PLAYFABID": {                         // 16 hex characters
//       "created": "2024-05-01T10:00:00Z",
//       "customId": "CUSTOMID",              // the custom id linked to the account, if any
//       "displayName": "Name",               // title display name, unique among players
//       "data": { "KEY": { "value": "text", "permission": "Public", "lastUpdated": "2024-05-01T10:00:00Z" } },
//       "statistics": { "TopScore": 1234 },
//       "friends": { "FRIENDPLAYFABID": [ "tag" ] },
//       "items": [ "ITEMID" ]                // items granted by coupons
//     }
//   },
//   "titleData": { "KEY": "text" },          // a value may also be a JSON object or array: sent as its JSON text
//   "news": [ { "newsId": "1", "timestamp": "2024-05-01T00:00:00Z", "title": "text (or JSON)", "body": "text" } ],
//   "coupons": { "CODE": [ "ITEMID" ] },     // each code can be redeemed once
//   "usedCoupons": { "CODE": "PLAYFABID" },
//   "events": [ { "playFabId": "...", "name": "...", "time": "..." } ],
//   "reports": [ { "reporterId": "...", "reporteeId": "...", "comment": "...", "time": "..." } ]
// }
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab
{
    public class BackendStore
    {
        public double clockOffsetSeconds;
        public Dictionary<string, string> accounts = new Dictionary<string, string>();
        public Dictionary<string, Player> players = new Dictionary<string, Player>();
        public Dictionary<string, JToken> titleData = new Dictionary<string, JToken>();
        public List<News> news = new List<News>();
        public Dictionary<string, List<string>> coupons = new Dictionary<string, List<string>>();
        public Dictionary<string, string> usedCoupons = new Dictionary<string, string>();
        public List<Event> events = new List<Event>();
        public List<Report> reports = new List<Report>();

        public class Player
        {
            public DateTime created;
            public string customId;
            public string displayName;
            public Dictionary<string, DataValue> data = new Dictionary<string, DataValue>();
            public Dictionary<string, int> statistics = new Dictionary<string, int>();
            public Dictionary<string, List<string>> friends = new Dictionary<string, List<string>>();
            public List<string> items = new List<string>();
        }

        public class DataValue
        {
            public string value;
            public string permission;
            public DateTime lastUpdated;
        }

        public class News
        {
            public string newsId;
            public DateTime timestamp;
            public JToken title;
            public string body;
        }

        public class Event
        {
            public string playFabId;
            public string name;
            public DateTime time;
        }

        public class Report
        {
            public string reporterId;
            public string reporteeId;
            public string comment;
            public DateTime time;
        }

        static readonly object gate = new object();
        static readonly System.Random random = new System.Random();
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc
        };

        public DateTime Clock()
        {
            return DateTime.UtcNow.AddSeconds(clockOffsetSeconds);
        }

        // Loads the store file under a lock, runs work on it and writes the file back if work changed it.
        public static T Use<T>(Func<BackendStore, T> work)
        {
            lock (gate)
            {
                string path = Path.GetFullPath(PlayFabSettings.BackendFile);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream fs = OpenLocked(path))
                {
                    string text;
                    using (StreamReader reader = new StreamReader(fs, Encoding.UTF8, true, 4096, true))
                    {
                        text = reader.ReadToEnd();
                    }
                    BackendStore store = string.IsNullOrWhiteSpace(text) ? new BackendStore() : JsonConvert.DeserializeObject<BackendStore>(text, settings);
                    string before = JsonConvert.SerializeObject(store, settings);
                    T result = work(store);
                    string after = JsonConvert.SerializeObject(store, settings);
                    if (after != before)
                    {
                        byte[] bytes = new UTF8Encoding(false).GetBytes(after + "\n");
                        fs.SetLength(0);
                        fs.Position = 0;
                        fs.Write(bytes, 0, bytes.Length);
                    }
                    return result;
                }
            }
        }

        // Another process sharing the file holds it only for the length of one call.
        static FileStream OpenLocked(string path)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    if (i >= 500) throw;
                    Thread.Sleep(10);
                }
            }
        }

        // Runs work on the store at the start of the next frame, then answers ok with its result (carrying the
        // request and customData) or fail with the error work raised.
        public static void Send<TResult>(PlayFabRequestCommon request, object customData, Action<TResult> ok, Action<PlayFabError> fail, Func<BackendStore, TResult> work) where TResult : PlayFabResultCommon
        {
            UnityEngine.Engine.Post(delegate
            {
                TResult result;
                try
                {
                    result = Use(work);
                }
                catch (BackendError e)
                {
                    if (fail != null)
                    {
                        fail(new PlayFabError
                        {
                            Error = e.Code,
                            CustomData = customData
                        });
                    }
                    return;
                }
                result.Request = request;
                result.CustomData = customData;
                if (ok != null) ok(result);
            });
        }

        public static BackendError Error(PlayFabErrorCode code, string message)
        {
            return new BackendError(code, message);
        }

        public Player Find(string playFabId)
        {
            Player p;
            if (playFabId != null && players.TryGetValue(playFabId, out p)) return p;
            return null;
        }

        // The player of this process's login (me is null before any login).
        public Player Me(string me)
        {
            if (me == null) throw Error(PlayFabErrorCode.NotAuthenticated, "Not logged in");
            Player p = Find(me);
            if (p == null) throw Error(PlayFabErrorCode.AccountNotFound, "User not found");
            return p;
        }

        public string FindByDisplayName(string name)
        {
            foreach (KeyValuePair<string, Player> kv in players)
            {
                if (kv.Value.displayName == name) return kv.Key;
            }
            return null;
        }

        // The account of a login key, created when asked for and missing.
        public LoginResult Login(string key, bool create)
        {
            string id;
            bool created = false;
            if (!accounts.TryGetValue(key, out id) || Find(id) == null)
            {
                if (!create) throw Error(PlayFabErrorCode.AccountNotFound, "User not found");
                id = NewId();
                players[id] = new Player { created = Clock() };
                accounts[key] = id;
                created = true;
            }
            return new LoginResult { PlayFabId = id, NewlyCreated = created };
        }

        public string NewId()
        {
            string id;
            do
            {
                id = Hex(16);
            }
            while (players.ContainsKey(id));
            return id;
        }

        public static string Hex(int length)
        {
            StringBuilder sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < length; i++) sb.Append("0123456789ABCDEF"[random.Next(16)]);
            }
            return sb.ToString();
        }

        // Sets (or, for a null value, removes) keys of a player's data.
        public void WriteData(Player p, Dictionary<string, string> data, bool isPublic)
        {
            if (data == null) return;
            foreach (KeyValuePair<string, string> kv in data)
            {
                if (kv.Value == null)
                {
                    p.data.Remove(kv.Key);
                }
                else
                {
                    p.data[kv.Key] = new DataValue { value = kv.Value, permission = isPublic ? "Public" : "Private", lastUpdated = Clock() };
                }
            }
        }

        // The data records of a player: every one, or only the public ones, filtered by keys when given.
        public List<KeyValuePair<string, DataValue>> ReadData(Player p, List<string> keys, bool publicOnly)
        {
            List<KeyValuePair<string, DataValue>> list = new List<KeyValuePair<string, DataValue>>();
            foreach (KeyValuePair<string, DataValue> kv in p.data)
            {
                if (keys != null && keys.Count > 0 && !keys.Contains(kv.Key)) continue;
                if (publicOnly && kv.Value.permission != "Public") continue;
                list.Add(kv);
            }
            return list;
        }

        // The leaderboard of a statistic over the given players, highest first, Position zero-based.
        // Players without the statistic are left out unless withZero (then they count 0).
        public List<PlayerLeaderboardEntry> Board(string statistic, IEnumerable<string> ids, bool withZero)
        {
            List<PlayerLeaderboardEntry> board = new List<PlayerLeaderboardEntry>();
            foreach (string id in ids)
            {
                Player p = Find(id);
                if (p == null) continue;
                int value = 0;
                bool has = statistic != null && p.statistics.TryGetValue(statistic, out value);
                if (!has && !withZero) continue;
                board.Add(new PlayerLeaderboardEntry { PlayFabId = id, DisplayName = p.displayName, StatValue = value });
            }
            board.Sort(delegate (PlayerLeaderboardEntry a, PlayerLeaderboardEntry b)
            {
                if (a.StatValue != b.StatValue) return b.StatValue.CompareTo(a.StatValue);
                return string.CompareOrdinal(a.PlayFabId, b.PlayFabId);
            });
            for (int i = 0; i < board.Count; i++) board[i].Position = i;
            return board;
        }

        public static List<PlayerLeaderboardEntry> Page(List<PlayerLeaderboardEntry> board, int start, int? max)
        {
            int count = Math.Min(Math.Max(max ?? 10, 0), 100);
            start = Math.Max(start, 0);
            if (start >= board.Count) return new List<PlayerLeaderboardEntry>();
            return board.GetRange(start, Math.Min(count, board.Count - start));
        }

        // A title data value or news title: a JSON string as its text, anything else as its JSON text.
        public static string Text(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (token.Type == JTokenType.String) return (string)token;
            return token.ToString(Formatting.None);
        }
    }

    public class BackendError : Exception
    {
        public PlayFabErrorCode Code;

        public BackendError(PlayFabErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }
}
