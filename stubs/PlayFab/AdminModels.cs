// Stand-in for PlayFab's admin models (PlayFab.AdminModels): the user data requests and results of the admin
// calls the scripts make, and the UserAccountInfo that PlayFabServer declares.
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.AdminModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    public class GetUserDataRequest : PlayFabRequestCommon
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class GetUserDataResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
        public UserDataPermission? Permission;
    }

    public class UserAccountInfo
    {
    }
}
