// Stand-in for the Unity engine's UI (see README.md): RawImage, a texture graphic (drawn as one quad over its rect).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
    }
}
