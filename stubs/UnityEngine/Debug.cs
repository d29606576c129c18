// Stand-in for UnityEngine's Debug and ILogger (Unity does not run here): logs print to the console; drawing and Break do nothing.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    class ConsoleLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        static readonly ILogger logger = new ConsoleLogger();

        public static ILogger unityLogger { get { return logger; } }

        /// <summary>
        /// This is always false in this stub. Unity returns true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        /// <summary>
        /// Unity stores each message's log type apart from its text and adds no such prefix. This
        /// stub shows the type only through the prefix, and it sends errors and exceptions to
        /// standard error.
        /// </summary>
        static void Write(string prefix, object message, bool error)
        {
            if (!logger.logEnabled) return;
            string text = prefix + (message == null ? "Null" : message.ToString());
            if (error) Console.Error.WriteLine(text);
            else Console.WriteLine(text);
        }

        public static void Log(object message) { Write("", message, false); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args), false); }
        public static void LogWarning(object message) { Write("Warning: ", message, false); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args), false); }
        public static void LogError(object message) { Write("Error: ", message, true); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args), true); }
        public static void LogException(Exception exception) { Write("Exception: ", exception, true); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }
}
