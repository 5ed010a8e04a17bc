// Stand-in for the Unity engine (see README.md): GUILayout; labels drawn in the frame's OnGUI pass are kept for Host.GuiLabels.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        internal static readonly List<string> Labels = new List<string>();

        public static void Label(string text, GUIStyle style)
        {
            Labels.Add(text);
        }
    }
}
