// Stand-in for the Unity engine (see README.md): GUILayout. Layout is not computed; a button returns true once Host.ClickGUIButton clicked its text; labels drawn in the frame's OnGUI pass are kept for Host.GuiLabels.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        internal static readonly HashSet<string> clicks__ = new HashSet<string>();

        internal static readonly List<string> Labels = new List<string>();

        public static void Label(string text, GUIStyle style)
        {
            Labels.Add(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return clicks__.Remove(text);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void Space(float pixels)
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
