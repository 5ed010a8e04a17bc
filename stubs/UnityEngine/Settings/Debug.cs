// Stand-in for the Unity engine (see README.md): Debug (log lines to the console) and the engine's exception types.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Log writes the message to standard output; LogWarning prefixes "[Warning] ", LogError and
    /// LogException "[Error] ".
    /// </summary>
    public static class Debug
    {
        private static readonly object lock__ = new object();

        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void Log(object message, Object context)
        {
            Write(string.Empty, message);
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("[Error] ", exception);
        }

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (lock__)
            {
                Console.Out.WriteLine(prefix + text);
                Console.Out.Flush();
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
