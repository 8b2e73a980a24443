// Stand-in for the Unity engine: Application and SystemInfo (data folders under EngineLoop.DataPath).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        static bool s_InLog;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.standin.game"; } }
        public static string productName { get { return "Game"; } }

        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string dataPath { get { return Folder("data"); } }
        public static string streamingAssetsPath { get { return Folder("streaming"); } }

        static string Folder(string name)
        {
            string path = Path.Combine(EngineLoop.DataPath, name);
            Directory.CreateDirectory(path);
            return path;
        }

        // Sends OnApplicationQuit to every live behaviour and saves PlayerPrefs; the host decides when to stop.
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            foreach (MonoBehaviour mb in EngineLoop.s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                    Messages.Call(mb, "OnApplicationQuit");
            }
            if (quitting != null)
                quitting();
            PlayerPrefs.Save();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // False when nobody listens, so the log goes to the console instead.
        internal static bool RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived == null || s_InLog)
                return false;
            s_InLog = true;
            try
            {
                logMessageReceived(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("ERROR: " + e);
            }
            finally
            {
                s_InLog = false;
            }
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "Stand-in"; } }
        public static string deviceName { get { return "Stand-in"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static int systemMemorySize { get { return 2048; } }
    }
}
