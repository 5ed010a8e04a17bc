// Stand-in for the Unity engine (see README.md): SpriteAtlas and SpriteAtlasManager (namespace UnityEngine.U2D).
using System;
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    /// <summary>
    /// Loaded from a ".spriteatlas" file: one sprite a line, "name" or "name width height" (64 x 64
    /// by default). Like Unity, GetSprites and GetSprite give copies named "name(Clone)".
    /// </summary>
    public class SpriteAtlas : Object
    {
        private readonly List<Sprite> sprites__ = new List<Sprite>();

        internal SpriteAtlas()
        {
        }

        public int spriteCount
        {
            get { return sprites__.Count; }
        }

        /// <summary>
        /// Fills the array with copies of the sprites (as many as fit) and returns the count.
        /// </summary>
        public int GetSprites(Sprite[] sprites)
        {
            int count = Math.Min(sprites.Length, sprites__.Count);
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Copy(sprites__[i]);
            }
            return count;
        }

        internal void Add(Sprite sprite)
        {
            sprites__.Add(sprite);
        }

        private static Sprite Copy(Sprite sprite)
        {
            Sprite copy = (Sprite)sprite.CloneShallow();
            copy.name = sprite.name + "(Clone)";
            return copy;
        }
    }

    /// <summary>
    /// Every atlas is bound when loaded, so atlasRequested is never raised.
    /// </summary>
    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
