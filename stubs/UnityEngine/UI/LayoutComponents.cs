// Stand-in for the Unity engine's UI (see README.md): VerticalLayoutGroup, ContentSizeFitter and CanvasScaler, which keep their settings (layout is not simulated).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    public class ContentSizeFitter : UIBehaviour
    {
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        public ScaleMode uiScaleMode { get; set; }

        public ScreenMatchMode screenMatchMode { get; set; }

        public float referencePixelsPerUnit { get; set; } = 100f;

        public float matchWidthOrHeight { get; set; }
    }
}
