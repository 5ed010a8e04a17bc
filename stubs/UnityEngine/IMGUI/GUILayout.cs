// Stand-in for the Unity engine (see README.md): GUILayout. Layout is not computed; a button returns true once Host.ClickGUIButton clicked its text.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public class GUILayout
    {
        internal static readonly HashSet<string> clicks__ = new HashSet<string>();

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
