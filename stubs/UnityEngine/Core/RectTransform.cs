// Stand-in for the Unity engine (see README.md): RectTransform, a Transform with anchors, pivot and a rect computed from the parent's rect.
namespace UnityEngine
{
    /// <summary>
    /// The pivot sits at anchoredPosition from the anchor reference point (the anchors' corners in
    /// the parent's rect, blended by the pivot), so localPosition follows the parent's size. A
    /// parent that is not a RectTransform counts as an empty rect at its origin.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 anchorMin__ = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMax__ = new Vector2(0.5f, 0.5f);
        private Vector2 pivot__ = new Vector2(0.5f, 0.5f);
        private Vector2 anchoredPosition__ = Vector2.zero;
        private Vector2 sizeDelta__ = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return anchorMin__; }
            set { anchorMin__ = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMax__; }
            set { anchorMax__ = value; }
        }

        public Vector2 pivot
        {
            get { return pivot__; }
            set { pivot__ = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return anchoredPosition__; }
            set { anchoredPosition__ = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPosition__.x, anchoredPosition__.y, localPosition__.z); }
            set
            {
                anchoredPosition__ = new Vector2(value.x, value.y);
                localPosition__ = new Vector3(localPosition__.x, localPosition__.y, value.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDelta__; }
            set { sizeDelta__ = value; }
        }

        /// <summary>
        /// The rect in local space: size = parent size * (anchorMax - anchorMin) + sizeDelta, with
        /// the pivot at the origin.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivot__.x * size.x, -pivot__.y * size.y, size.x, size.y);
            }
        }

        /// <summary>
        /// Lower-left, upper-left, upper-right, lower-right in local space.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            float x0 = r.x;
            float y0 = r.y;
            float x1 = r.x + r.width;
            float y1 = r.y + r.height;
            fourCornersArray[0] = new Vector3(x0, y0, 0f);
            fourCornersArray[1] = new Vector3(x0, y1, 0f);
            fourCornersArray[2] = new Vector3(x1, y1, 0f);
            fourCornersArray[3] = new Vector3(x1, y0, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 reference = AnchorReference();
            return new Vector3(reference.x + anchoredPosition__.x, reference.y + anchoredPosition__.y, localPosition__.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 reference = AnchorReference();
            anchoredPosition__ = new Vector2(value.x - reference.x, value.y - reference.y);
            localPosition__ = new Vector3(localPosition__.x, localPosition__.y, value.z);
        }

        /// <summary>
        /// Copies a plain Transform's local state when it is replaced by this one (parent already set).
        /// </summary>
        internal void TakeOver(Transform old)
        {
            localRotation = old.localRotation;
            localScale = old.localScale;
            SetLocalPosition(old.localPosition);
        }

        private Vector2 Size()
        {
            Vector2 parentSize = ParentRect().size;
            return new Vector2(parentSize.x * (anchorMax__.x - anchorMin__.x) + sizeDelta__.x,
                parentSize.y * (anchorMax__.y - anchorMin__.y) + sizeDelta__.y);
        }

        private Vector2 AnchorReference()
        {
            ParentBox box = ParentRect();
            float ax = anchorMin__.x + (anchorMax__.x - anchorMin__.x) * pivot__.x;
            float ay = anchorMin__.y + (anchorMax__.y - anchorMin__.y) * pivot__.y;
            return new Vector2(box.min.x + box.size.x * ax, box.min.y + box.size.y * ay);
        }

        private struct ParentBox
        {
            public Vector2 min;
            public Vector2 size;
        }

        private ParentBox ParentRect()
        {
            ParentBox box = new ParentBox();
            RectTransform p = parent__ as RectTransform;
            if ((object)p != null)
            {
                Rect r = p.rect;
                box.min = new Vector2(r.x, r.y);
                box.size = new Vector2(r.width, r.height);
            }
            return box;
        }
    }
}
