// Stand-in for the Unity engine (see README.md): the text layout settings a Text keeps (the stand-in font does not use them).
namespace UnityEngine
{
    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Overflow = 1
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
    }

    public enum FontStyle
    {
        Normal = 0,
    }
}
