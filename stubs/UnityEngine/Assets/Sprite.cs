// Stand-in for the Unity engine (see README.md): Sprite, a rect of a texture.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Texture2D texture__;
        private Rect rect__;
        private Vector2 pivot__;
        private float pixelsPerUnit__ = 100f;

        internal Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>
        /// pivot is relative to the rect (0..1); Sprite.pivot gives it in pixels.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture__ = texture;
            sprite.rect__ = rect;
            sprite.pivot__ = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit__ = pixelsPerUnit;
            return sprite;
        }

        public Texture2D texture
        {
            get { return texture__; }
        }

        public Rect rect
        {
            get { return rect__; }
        }

        public float pixelsPerUnit
        {
            get { return pixelsPerUnit__; }
        }
    }
}
