// Stand-in for the Unity engine (see README.md): Canvas (render mode, camera, sorting; a root canvas in screen space covers the screen) and CanvasGroup.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    /// <summary>
    /// A root canvas that is not in world space drives its RectTransform to cover the screen:
    /// its rect is Screen.width x Screen.height divided by scaleFactor. In overlay (or camera mode
    /// without a camera) one canvas unit is scaleFactor pixels in world space, the rect's lower left
    /// at the world origin. In camera mode the canvas faces the camera at planeDistance and fills
    /// its view. The placement is renewed at the start of each frame and before OnGUI, when a
    /// property changes, when the screen size changes, after Instantiate and before
    /// RectTransformUtility reads it.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private RenderMode renderMode__ = RenderMode.ScreenSpaceOverlay;
        private Camera worldCamera__;
        private float planeDistance__ = 100f;
        private float scaleFactor__ = 1f;
        private int sortingOrder__;

        public RenderMode renderMode
        {
            get { return renderMode__; }
            set
            {
                renderMode__ = value;
                Place();
            }
        }

        public Camera worldCamera
        {
            get { return worldCamera__; }
            set
            {
                worldCamera__ = value;
                Place();
            }
        }

        public float scaleFactor
        {
            get { return scaleFactor__; }
            set
            {
                scaleFactor__ = value <= 0f ? 1f : value;
                Place();
            }
        }

        public int sortingOrder
        {
            get { return sortingOrder__; }
            set { sortingOrder__ = value; }
        }

        /// <summary>
        /// No canvas above it (among the parents on active objects).
        /// </summary>
        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.gameObject.activeSelf && t.GetComponent<Canvas>() != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal override void OnAttached()
        {
            Place();
        }

        internal static void UpdateRootCanvases()
        {
            foreach (Canvas canvas in Runtime.ActiveSceneComponents<Canvas>())
            {
                canvas.Place();
            }
        }

        /// <summary>
        /// Places this canvas when it is a root screen-space canvas in the scene.
        /// </summary>
        internal void Place()
        {
            GameObject go = gameObject;
            if ((object)go == null || !go.inScene__ || destroyed__ || renderMode__ == RenderMode.WorldSpace || !isRootCanvas)
            {
                return;
            }
            RectTransform rt = transform as RectTransform;
            if ((object)rt == null)
            {
                return;
            }
            float w = Screen.width;
            float h = Screen.height;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.sizeDelta = new Vector2(w / scaleFactor__, h / scaleFactor__);
            Vector2 pivot = rt.pivot;
            Camera camera = worldCamera__;
            Vector3 position;
            Quaternion rotation;
            float unit;
            if (renderMode__ == RenderMode.ScreenSpaceCamera && camera != null)
            {
                float halfHeight = camera.orthographic ? camera.orthographicSize : planeDistance__ * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                unit = camera.pixelHeight > 0 ? 2f * halfHeight * scaleFactor__ / camera.pixelHeight : 1f;
                position = camera.ScreenToWorldPoint(new Vector3(pivot.x * w, pivot.y * h, planeDistance__));
                rotation = camera.transform.rotation;
            }
            else
            {
                unit = scaleFactor__;
                position = new Vector3(pivot.x * w, pivot.y * h, 0f);
                rotation = Quaternion.identity;
            }
            Transform parent = rt.parent;
            Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
            rt.localScale = Transform.Div(new Vector3(unit, unit, unit), parentScale);
            rt.rotation = rotation;
            rt.position = position;
        }
    }

    /// <summary>
    /// Kept values only (the UI reads them).
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
