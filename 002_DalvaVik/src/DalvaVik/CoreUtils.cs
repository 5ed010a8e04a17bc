using System.IO;
using UnityEngine;

namespace DalvaVik
{
    internal static class CoreUtils
    {
        /// <summary>
        /// The profiler's frame, advanced by DalvaVikStarter at the end of each frame.
        /// </summary>
        public static int frameId;

        /// <summary>
        /// The folder of the tracks' data: persistentDataPath/welvano.
        /// </summary>
        public static string FinalDataPath
        {
            get { return Path.Combine(Application.persistentDataPath, "welvano"); }
        }

        /// <summary>
        /// The tool windows' place: the left half of the screen, a fifth of its height.
        /// </summary>
        public static Rect GroupRect
        {
            get { return new Rect(0, 0, Screen.width * 0.5f, Screen.height * 0.2f); }
        }

        public static string GetConfigPath(string name)
        {
            return Path.Combine(FinalDataPath, name + ".cfg");
        }

        /// <summary>
        /// A control of the given fractions of the screen's width and of the tool window's height.
        /// </summary>
        public static GUILayoutOption[] GetSuitableOption(float width, float height)
        {
            return new[] { GUILayout.Width(Screen.width * width), GUILayout.Height(GroupRect.height * height) };
        }

        /// <summary>
        /// A name fit for the comma-separated data files.
        /// </summary>
        public static string StringReplace(string name)
        {
            return name.Replace(',', '_').Replace('\n', '_').Replace('\r', '_');
        }
    }
}
