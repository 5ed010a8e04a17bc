// Stand-in for Spine's Unity runtime (see README.md): SkeletonGraphic, a skeleton drawn as a UI graphic (tinted by color; no skeleton is animated).
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
    }
}
