// Stand-in for the Unity engine (see README.md): RectTransformUtility, screen points onto RectTransforms.
namespace UnityEngine
{
    public sealed class RectTransformUtility
    {
        /// <summary>
        /// The screen point in the rect's local space. Under a root screen-space canvas, with the
        /// camera that canvas is placed for (its worldCamera in camera mode, null in overlay), the
        /// point is the offset from the canvas's pivot in canvas units, carried down the hierarchy.
        /// Otherwise the ray through the screen point (from the camera, or along +z from the
        /// pixel position when cam is null) is cast onto the rect's plane. False (and zero) when
        /// the ray is parallel to the plane or points away from it.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Canvas.UpdateRootCanvases();
            Canvas canvas = ScreenCanvas(rect, cam);
            if (canvas != null)
            {
                Vector3 inRect = FromAncestor(canvas.transform, rect, InCanvas(canvas, screenPoint));
                localPoint = new Vector2(inRect.x, inRect.y);
                return true;
            }
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        private static Vector3 InCanvas(Canvas canvas, Vector2 screenPoint)
        {
            RectTransform canvasRect = (RectTransform)canvas.transform;
            float scale = canvas.scaleFactor;
            return new Vector3((screenPoint.x - canvasRect.pivot.x * Screen.width) / scale,
                (screenPoint.y - canvasRect.pivot.y * Screen.height) / scale, 0f);
        }

        /// <summary>
        /// A point given in the ancestor's local space, in t's local space.
        /// </summary>
        private static Vector3 FromAncestor(Transform ancestor, Transform t, Vector3 point)
        {
            if (ReferenceEquals(t, ancestor) || t == null)
            {
                return point;
            }
            Vector3 inParent = FromAncestor(ancestor, t.parent, point);
            return Transform.Div(Quaternion.Inverse(t.localRotation) * (inParent - t.localPosition), t.localScale);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Canvas.UpdateRootCanvases();
            Canvas canvas = ScreenCanvas(rect, cam);
            if (canvas != null)
            {
                // The canvas covers the screen exactly (see Canvas), so no ray is needed.
                worldPoint = canvas.transform.TransformPoint(InCanvas(canvas, screenPoint));
                return true;
            }
            Vector3 origin;
            Vector3 direction;
            if (cam == null)
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -1000f);
                direction = Vector3.forward;
            }
            else
            {
                cam.ScreenRay(screenPoint, out origin, out direction);
            }
            Vector3 normal = rect.rotation * Vector3.back;
            float denominator = Vector3.Dot(normal, direction);
            if (System.Math.Abs(denominator) < 1e-8f)
            {
                return false;
            }
            float distance = Vector3.Dot(normal, rect.position - origin) / denominator;
            if (distance < 0f)
            {
                return false;
            }
            worldPoint = origin + direction * distance;
            return true;
        }

        /// <summary>
        /// The root screen-space canvas of the rect when the camera is the one it is placed for
        /// (its worldCamera in camera mode, none in overlay), else null.
        /// </summary>
        private static Canvas ScreenCanvas(RectTransform rect, Camera cam)
        {
            Canvas root = null;
            for (Transform t = rect; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && t.gameObject.activeSelf)
                {
                    root = c;
                }
            }
            if (root == null || !root.gameObject.inScene__ || root.renderMode == RenderMode.WorldSpace || !(root.transform is RectTransform))
            {
                return null;
            }
            bool cameraMode = root.renderMode == RenderMode.ScreenSpaceCamera && root.worldCamera != null;
            if (cameraMode ? ReferenceEquals(cam, root.worldCamera) : (object)cam == null)
            {
                return root;
            }
            return null;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local))
            {
                return false;
            }
            Rect r = rect.rect;
            return local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height;
        }
    }
}
