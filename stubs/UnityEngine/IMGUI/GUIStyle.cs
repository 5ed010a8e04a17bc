// Stand-in for the Unity engine (see README.md): GUIStyle and GUIStyleState, the look of immediate-mode GUI text (kept, not drawn).
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        private static readonly GUIStyle none__ = new GUIStyle();

        /// <summary>
        /// The one shared empty style, as in Unity.
        /// </summary>
        public static GUIStyle none
        {
            get { return none__; }
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public int fontSize { get; set; }
    }
}
