// Stand-in for PlayFab's shared model bases: every request and result derives from these, and a result carries
// the request it answers and the customData given with the call.
namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon
    {
    }

    public class PlayFabResultCommon
    {
        public PlayFabRequestCommon Request;
        public object CustomData;
    }
}

// PlayFabCustom.cs names these two namespaces in its usings but uses nothing from them.
namespace PlayFab.DataModels
{
    public class EntityKey
    {
    }
}

namespace PlayFab.ProfilesModels
{
    public class EntityProfileBody
    {
    }
}
