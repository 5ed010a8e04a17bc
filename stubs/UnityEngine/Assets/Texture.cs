// Stand-in for the Unity engine (see README.md): Texture and Texture2D, blank placeholders that know their size.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int width__;
        internal int height__;

        public virtual int width
        {
            get { return width__; }
            set { width__ = value; }
        }

        public virtual int height
        {
            get { return height__; }
            set { height__ = value; }
        }
    }

    /// <summary>
    /// No pixels are kept. A texture loaded from an image file has the size in its PNG header, or
    /// the size written in a sibling file "&lt;file&gt;.size" ("width height"), or 64 x 64.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            width__ = width;
            height__ = height;
        }
    }
}
