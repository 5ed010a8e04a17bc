// Stand-in for the Unity engine (see README.md): AndroidJavaObject. There is no JVM: the few Java calls the scripts make are done here (Runtime.exec of logcat, Process.destroy ending the capture, Log.d into the captured log file).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private static string logcatFile__;
        private static string[] logcatFilter__;
        internal readonly string className__;

        /// <summary>
        /// The class name is only stored and args are ignored, so no Java object is made, unlike
        /// Unity, which builds the Java object with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            className__ = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(className__ + "." + methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(className__ + "." + methodName, args);
        }

        internal static object Invoke(string method, object[] args)
        {
            switch (method)
            {
                case "java.lang.Runtime.getRuntime":
                    return new AndroidJavaObject("java.lang.Runtime");
                case "java.lang.Runtime.exec":
                    string[] cmd = (string[])args[0];
                    if (cmd[0] == "logcat" && cmd[1] == "-c")
                    {
                        logcatFile__ = null;
                    }
                    else if (cmd[0] == "logcat" && cmd[1] == "-f")
                    {
                        logcatFile__ = cmd[2];
                        logcatFilter__ = cmd.Skip(3).SelectMany(a => a.Split(' ')).ToArray();
                    }
                    return new AndroidJavaObject("java.lang.Process");
                case "java.lang.Process.destroy":
                    logcatFile__ = null;
                    return null;
                case "android.util.Log.d":
                    string line = "D/" + args[0] + ": " + args[1];
                    if (logcatFile__ != null && (logcatFilter__.Contains(args[0] + ":D") || logcatFilter__.Contains(args[0] + ":V")))
                    {
                        File.AppendAllText(logcatFile__, line + "\n");
                    }
                    return line.Length;
            }
            // Any other method throws here, whereas Unity passes the call to the JVM.
            throw new NotSupportedException("Java method not in the stand-in: " + method);
        }

        internal static void Reset()
        {
            logcatFile__ = null;
        }
    }
}
