// Stand-in for Unity's Application, Screen, SystemInfo, Handheld and GUIUtility: the device as the host sets it up.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum SystemLanguage
    {
        English = 10,
        Korean = 23,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            bundleIdentifier = "";
        }

        // The identifier the app is installed under: set by the host.
        public static string bundleIdentifier = "";

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, whereas Unity opens it in the device's browser or handler.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        internal static void Reset()
        {
            width = 720;
            height = 1280;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SystemInfo
    {
        static string deviceId;

        internal static void Reset()
        {
            deviceId = null;
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId != null)
                    return deviceId;
                string file = Path.Combine(Engine.DataPath, "device-id");
                if (File.Exists(file))
                    deviceId = File.ReadAllText(file).Trim();
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(Engine.DataPath);
                    File.WriteAllText(file, deviceId);
                }
                return deviceId;
            }
        }

        public static string operatingSystem
        {
            get
            {
                // Fixed strings per platform, where Unity reports the real operating system and
                // version.
                if (Application.platform == RuntimePlatform.Android)
                    return "Android OS 7.0 / API-24";
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                    return "iOS 10.3";
                return "Linux";
            }
        }

        public static string deviceName
        {
            get { return "host"; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Prints instead of vibrating the device as Unity does.
            Console.WriteLine("Vibrate");
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain string, not the operating system clipboard that Unity reads and writes.
        /// </summary>
        public static string systemCopyBuffer = "";
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
