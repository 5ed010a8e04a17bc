// Stand-in for the Unity engine's UI (see README.md): LayoutGroup, the base of the layout groups (places the active children each LateUpdate while enabled).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Children are placed from the upper-left corner of the group's rect (upper-left alignment, no
    /// padding) at their own sizeDelta; their anchors move to the upper-left corner, as Unity's
    /// layout drives them. It runs after Update, before OnGUI, as Unity's layout does before drawing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        protected virtual void LateUpdate()
        {
            List<RectTransform> children = new List<RectTransform>();
            foreach (Transform child in transform)
            {
                RectTransform rt = child as RectTransform;
                if (rt != null && child.gameObject.activeSelf)
                {
                    children.Add(rt);
                }
            }
            SetLayout(children, ((RectTransform)transform).rect.width);
        }

        protected abstract void SetLayout(List<RectTransform> children, float width);

        /// <summary>
        /// Puts the child's upper-left corner at (x, y) down from the group's upper-left corner.
        /// </summary>
        protected static void SetChildAlongAxes(RectTransform child, float x, float y)
        {
            child.anchorMin = new Vector2(0f, 1f);
            child.anchorMax = new Vector2(0f, 1f);
            Vector2 size = child.sizeDelta;
            child.anchoredPosition = new Vector2(x + size.x * child.pivot.x, -y - size.y * (1f - child.pivot.y));
        }
    }
}
