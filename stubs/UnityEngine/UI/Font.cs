// Stand-in for the Unity engine's UI (see README.md): Font, a named placeholder (Text lays glyphs out with a fixed advance).
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }
    }
}
