// Stand-in for PlayFab's PlayFabAdminAPI: the user data read the scripts make, answered on the next frame
// from the backend stand-in's store. Admin calls see every record of any player and need no login.
using System;
using System.Collections.Generic;
using PlayFab.AdminModels;

namespace PlayFab
{
    public static class PlayFabAdminAPI
    {
        static BackendStore.Player Player(BackendStore store, string playFabId)
        {
            BackendStore.Player p = store.Find(playFabId);
            if (p == null) throw BackendStore.Error(PlayFabErrorCode.AccountNotFound, "User not found");
            return p;
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            BackendStore.Send(request, customData, resultCallback, errorCallback, store =>
            {
                BackendStore.Player p = Player(store, request.PlayFabId);
                Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
                foreach (KeyValuePair<string, BackendStore.DataValue> kv in store.ReadData(p, request.Keys, false))
                {
                    data[kv.Key] = new UserDataRecord
                    {
                        Value = kv.Value.value,
                        LastUpdated = kv.Value.lastUpdated,
                        Permission = kv.Value.permission == "Public" ? UserDataPermission.Public : UserDataPermission.Private
                    };
                }
                return new GetUserDataResult { PlayFabId = request.PlayFabId, Data = data };
            });
        }
    }
}
