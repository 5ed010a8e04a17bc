// Stand-in for the Unity engine's UI (see README.md): ScrollRect (drag moves the content; onValueChanged when the content has moved; no inertia, elasticity or scrollbars).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The view is the ScrollRect's own rect. LateUpdate raises onValueChanged with the normalized
    /// position whenever the content's anchoredPosition changed since the last check, whoever moved
    /// it. OnDrag moves the content by the pointer delta (canvas units) along the enabled axes.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private bool m_Inertia = true;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [SerializeField]
        private RectTransform m_Viewport;

        [NonSerialized]
        private Vector2 prevPosition__;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null || !IsActive())
            {
                return;
            }
            Vector2 d = eventData.delta;
            m_Content.anchoredPosition += new Vector2(m_Horizontal ? d.x : 0f, m_Vertical ? d.y : 0f);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null || m_Content.anchoredPosition == prevPosition__)
            {
                return;
            }
            prevPosition__ = m_Content.anchoredPosition;
            m_OnValueChanged.Invoke(NormalizedPosition());
        }

        /// <summary>
        /// 0 when the content's left (bottom) edge is at the view's, 1 when its right (top) edge is.
        /// </summary>
        private Vector2 NormalizedPosition()
        {
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector3 min = transform.InverseTransformPoint(corners[0]);
            Vector3 max = transform.InverseTransformPoint(corners[2]);
            Rect view = ((RectTransform)transform).rect;
            float x = max.x - min.x - view.width;
            float y = max.y - min.y - view.height;
            return new Vector2(x > 0f ? (view.x - min.x) / x : 0f, y > 0f ? (view.y - min.y) / y : 0f);
        }
    }
}
