// Stand-in for the Unity engine's UI (see README.md): GridLayoutGroup, children as cells in rows, as many a row as fit the width.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100f, 100f);

        [SerializeField]
        protected Vector2 m_Spacing = Vector2.zero;

        protected override void SetLayout(List<RectTransform> children, float width)
        {
            int columns = Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            for (int i = 0; i < children.Count; i++)
            {
                children[i].sizeDelta = m_CellSize;
                SetChildAlongAxes(children[i], (i % columns) * (m_CellSize.x + m_Spacing.x), (i / columns) * (m_CellSize.y + m_Spacing.y));
            }
        }
    }
}
