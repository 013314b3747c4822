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
