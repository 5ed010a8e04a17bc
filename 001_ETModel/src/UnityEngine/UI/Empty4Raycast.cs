/*
 * A Graphic that builds no geometry, so it draws nothing but can still be hit by UI raycasts.
 */
namespace UnityEngine.UI
{
    public class Empty4Raycast : MaskableGraphic {
        protected Empty4Raycast() {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill) {
            toFill.Clear();
        }
    }
}
