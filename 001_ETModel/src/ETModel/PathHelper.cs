using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// Where the client reads and writes its files, and where the patch server is.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Downloaded bundles (no trailing separator).
        /// </summary>
        public static string AppHotfixResPath
        {
            get { return Application.persistentDataPath + "/HotfixRes"; }
        }

        /// <summary>
        /// Bundles that ship with the client (no trailing separator).
        /// </summary>
        public static string AppResPath
        {
            get { return Application.streamingAssetsPath; }
        }

        /// <summary>
        /// Local config files; ends with a separator, since file names are appended to it.
        /// </summary>
        public static string LocalConfig
        {
            get { return Application.streamingAssetsPath + "/Config/"; }
        }

        /// <summary>
        /// Patch server address (no trailing slash). A setting: it points at this machine.
        /// </summary>
        public static string PatchServerUrl = "http://127.0.0.1:8088";
    }
}
