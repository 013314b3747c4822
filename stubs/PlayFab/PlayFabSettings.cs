// Stand-in for PlayFab's PlayFabSettings and PlayFabLogLevel: the settings the scripts set, plus BackendFile,
// the path of the store file the backend stand-in answers from (set by the host from --backend).
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
        public static string DeveloperSecretKey;
        public static PlayFabLogLevel LogLevel;
        public static bool RequestKeepAlive = true;

        // Not in the real SDK: the backend stand-in's store file, shared by every device that names it.
        public static string BackendFile = "backend.json";
    }

    public enum PlayFabLogLevel
    {
        None = 0,
    }
}
