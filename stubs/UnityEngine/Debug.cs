// Stand-in for UnityEngine.Debug (Unity engine): Log and LogWarning go nowhere unless Verbose is set;
// errors and exceptions always go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>When set, Log and LogWarning are printed to standard error too.</summary>
        public static bool Verbose;

        public static void Log(object message)
        {
            if (Verbose)
            {
                Console.Error.WriteLine("[log] " + message);
            }
        }

        public static void LogWarning(object message)
        {
            if (Verbose)
            {
                Console.Error.WriteLine("[warning] " + message);
            }
        }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(text.StartsWith("[exception]") ? text : "[error] " + text);
        }

        public static void LogException(Exception exception)
        {
            LogError("[exception] " + exception);
        }
    }
}
