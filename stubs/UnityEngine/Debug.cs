// Stand-in for UnityEngine.Debug (Unity engine): Log and LogWarning go nowhere; errors and exceptions
// go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
        }

        public static void LogWarning(object message)
        {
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
