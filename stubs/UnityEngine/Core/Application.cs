// Stand-in for the Unity engine: Application (data folders under EngineLoop.DataPath).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static bool s_InLog;

        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }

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
            PlayerPrefs.Save();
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
}
