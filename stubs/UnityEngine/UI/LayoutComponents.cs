// Stand-in for the Unity engine's UI (see README.md): VerticalLayoutGroup (children in a column top to bottom) and CanvasScaler, which keeps its settings.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : LayoutGroup
    {
        protected override void SetLayout(List<RectTransform> children, float width)
        {
            float y = 0f;
            foreach (RectTransform child in children)
            {
                SetChildAlongAxes(child, 0f, y);
                y += child.sizeDelta.y;
            }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
        }

        public ScaleMode uiScaleMode { get; set; }

        public ScreenMatchMode screenMatchMode { get; set; }

        public float referencePixelsPerUnit { get; set; } = 100f;

        public float matchWidthOrHeight { get; set; }
    }
}
