// Stand-in for the Unity engine (see README.md): TextEditor, here only its clipboard use (the clipboard is the engine's own string).
namespace UnityEngine
{
    public class TextEditor
    {
        internal static string clipboard__ = string.Empty;

        private int selectStart__;
        private int selectEnd__;

        public string text { get; set; } = string.Empty;

        public void SelectAll()
        {
            selectStart__ = 0;
            selectEnd__ = text.Length;
        }

        /// <summary>
        /// Copies the selection; nothing when nothing is selected.
        /// </summary>
        public void Copy()
        {
            if (selectEnd__ > selectStart__)
            {
                clipboard__ = text.Substring(selectStart__, selectEnd__ - selectStart__);
            }
        }

        /// <summary>
        /// Replaces the selection (or inserts at its start) with the clipboard.
        /// </summary>
        public bool Paste()
        {
            text = text.Substring(0, selectStart__) + clipboard__ + text.Substring(selectEnd__);
            selectStart__ = selectEnd__ = selectStart__ + clipboard__.Length;
            return clipboard__.Length > 0;
        }
    }
}
