// Stand-in for the Unity engine (see README.md): Application (the folders the host sets, Quit and player settings).
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        private static string dataPath__;
        private static string streamingAssetsPath__;
        private static string persistentDataPath__;
        private static int targetFrameRate__ = -1;
        private static bool runInBackground__;

        /// <summary>
        /// Set by Host.SetPaths; by default the working folder.
        /// </summary>
        public static string dataPath
        {
            get { return dataPath__ ?? Directory.GetCurrentDirectory(); }
        }

        /// <summary>
        /// Set by Host.SetPaths; by default dataPath/StreamingAssets.
        /// </summary>
        public static string streamingAssetsPath
        {
            get { return streamingAssetsPath__ ?? Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>
        /// Set by Host.SetPaths; by default a folder under the system's temporary folder.
        /// </summary>
        public static string persistentDataPath
        {
            get { return persistentDataPath__ ?? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent"); }
        }

        public static string unityVersion
        {
            get { return "2018.4.0f1"; }
        }

        /// <summary>
        /// Kept only: Host.Frame runs whenever the host calls it.
        /// </summary>
        public static int targetFrameRate
        {
            get { return targetFrameRate__; }
            set { targetFrameRate__ = value; }
        }

        public static bool runInBackground
        {
            get { return runInBackground__; }
            set { runInBackground__ = value; }
        }

        /// <summary>
        /// Sets Host.QuitRequested; the host then ends its loop and calls Host.Quit.
        /// </summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        internal static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath)
        {
            dataPath__ = dataPath;
            streamingAssetsPath__ = streamingAssetsPath;
            persistentDataPath__ = persistentDataPath;
        }

        internal static void Reset()
        {
            targetFrameRate__ = -1;
            runInBackground__ = false;
        }
    }
}
