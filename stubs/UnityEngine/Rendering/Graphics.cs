// Stand-in for the Unity engine (see README.md): RenderTexture and Graphics.Blit (nothing is drawn; each blit's material is recorded for Host.Blits).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
    }

    public static class Graphics
    {
        internal static readonly List<Material> Blits = new List<Material>();

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blits.Add(mat);
        }
    }
}
