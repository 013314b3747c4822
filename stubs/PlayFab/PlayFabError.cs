// Stand-in for PlayFab's PlayFabError and PlayFabErrorCode: the error a failed call hands to its error callback,
// with the codes the scripts and the backend stand-in use (numbered as the service numbers them).
namespace PlayFab
{
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public object CustomData;
    }

    public enum PlayFabErrorCode
    {
        InvalidParams = 1000,
        AccountNotFound = 1001,
        AccountAlreadyLinked = 1011,
        LinkedAccountAlreadyClaimed = 1012,
        CouponCodeNotFound = 1016,
        NameNotAvailable = 1058,
        InvalidReceipt = 1064,
        NotAuthenticated = 1074,
        UsersAlreadyFriends = 1183,
    }
}
