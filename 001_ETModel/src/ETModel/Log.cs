using System;

namespace ETModel
{
    /// <summary>
    /// The framework's log, written through UnityEngine.Debug. Debug and Info are plain logs.
    /// </summary>
    public static class Log
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Info(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Warning(string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
        }

        /// <summary>
        /// Logs the whole exception, stack trace included.
        /// </summary>
        public static void Error(Exception e)
        {
            UnityEngine.Debug.LogError(e.ToString());
        }
    }
}
