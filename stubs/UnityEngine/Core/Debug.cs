// Stand-in for the Unity engine: Debug (logs to standard output; warnings and errors prefixed).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Lacks Unity's Assert value (1); Unity's LogType has Error, Assert, Warning, Log and
    /// Exception.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
        public static void LogError(object message) { Write(LogType.Error, message, ""); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "WARNING: " : "ERROR: ";
            if (!Application.RaiseLog(text, stackTrace, type))
                Console.Out.WriteLine(prefix + text);
        }
    }
}
