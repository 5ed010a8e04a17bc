// Stand-in for the Unity engine's UI (see README.md): ContentSizeFitter (kept as a component to switch on and off; it resizes nothing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
    }
}
