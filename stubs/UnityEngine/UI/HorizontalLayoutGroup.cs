// Stand-in for the Unity engine's UI (see README.md): HorizontalLayoutGroup, children in a row left to right.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected float m_Spacing;

        protected override void SetLayout(List<RectTransform> children, float width)
        {
            float x = 0f;
            foreach (RectTransform child in children)
            {
                SetChildAlongAxes(child, x, 0f);
                x += child.sizeDelta.x + m_Spacing;
            }
        }
    }
}
