// Stand-in for the Unity engine's UI (see README.md): MaskableGraphic, the base of Image and Text (masking is not simulated).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
