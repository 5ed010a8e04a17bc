// Stand-in for the Unity engine (see README.md): Camera, a plain perspective or orthographic projection onto the screen.
namespace UnityEngine
{
    /// <summary>
    /// Looks along its transform's forward. Screen points are pixels from the lower left of the
    /// camera's viewport, z the distance along forward. Nothing is rendered.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private float fieldOfView__ = 60f;
        /// <summary>
        /// The near plane stays at 0.3 because this stub has no setter for it, while Unity's
        /// nearClipPlane can be changed; ScreenRay starts its rays at this distance.
        /// </summary>
        private float nearClipPlane__ = 0.3f;
        private bool orthographic__;
        private float orthographicSize__ = 5f;
        /// <summary>
        /// The viewport stays the whole screen because nothing in this stub changes it, while
        /// Unity's Camera.rect can be set to any part of the screen.
        /// </summary>
        private Rect rect__ = new Rect(0f, 0f, 1f, 1f);
        private float aspect__;
        private bool aspectSet__;

        /// <summary>
        /// The first enabled camera tagged "MainCamera" on an active scene object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Runtime.ActiveSceneComponents<Camera>())
                {
                    if (camera.enabled__ && camera.gameObject__.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return fieldOfView__; }
            set { fieldOfView__ = value; }
        }

        public bool orthographic
        {
            get { return orthographic__; }
            set { orthographic__ = value; }
        }

        public float orthographicSize
        {
            get { return orthographicSize__; }
            set { orthographicSize__ = value; }
        }

        public int pixelWidth
        {
            get { return (int)(Screen.width * rect__.width); }
        }

        public int pixelHeight
        {
            get { return (int)(Screen.height * rect__.height); }
        }

        public float aspect
        {
            get
            {
                if (aspectSet__)
                {
                    return aspect__;
                }
                return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
            }
            set
            {
                // Once set, the aspect stays fixed for good here, since this stub has no way back
                // to the screen ratio; Unity's ResetAspect restores it.
                aspect__ = value;
                aspectSet__ = true;
            }
        }

        /// <summary>
        /// Half the view's height and width at distance z (z ignored when orthographic).
        /// </summary>
        private void HalfExtents(float z, out float halfWidth, out float halfHeight)
        {
            if (orthographic__)
            {
                halfHeight = orthographicSize__;
            }
            else
            {
                halfHeight = z * Mathf.Tan(fieldOfView__ * 0.5f * Mathf.Deg2Rad);
            }
            halfWidth = halfHeight * aspect;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfWidth;
            float halfHeight;
            HalfExtents(v.z, out halfWidth, out halfHeight);
            float nx = halfWidth != 0f ? v.x / halfWidth : 0f;
            float ny = halfHeight != 0f ? v.y / halfHeight : 0f;
            float x = Screen.width * rect__.x + (nx + 1f) * 0.5f * pixelWidth;
            float y = Screen.height * rect__.y + (ny + 1f) * 0.5f * pixelHeight;
            return new Vector3(x, y, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float halfWidth;
            float halfHeight;
            HalfExtents(position.z, out halfWidth, out halfHeight);
            float nx = pixelWidth > 0 ? (position.x - Screen.width * rect__.x) / pixelWidth * 2f - 1f : 0f;
            float ny = pixelHeight > 0 ? (position.y - Screen.height * rect__.y) / pixelHeight * 2f - 1f : 0f;
            Vector3 local = new Vector3(nx * halfWidth, ny * halfHeight, position.z);
            return t.position + t.rotation * local;
        }

        /// <summary>
        /// The ray from the camera through the screen point (origin on the near plane, direction
        /// normalized).
        /// </summary>
        internal void ScreenRay(Vector2 screenPoint, out Vector3 origin, out Vector3 direction)
        {
            Transform t = transform;
            origin = ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, nearClipPlane__));
            if (orthographic__)
            {
                direction = t.forward;
                return;
            }
            float halfWidth;
            float halfHeight;
            HalfExtents(1f, out halfWidth, out halfHeight);
            float nx = pixelWidth > 0 ? (screenPoint.x - Screen.width * rect__.x) / pixelWidth * 2f - 1f : 0f;
            float ny = pixelHeight > 0 ? (screenPoint.y - Screen.height * rect__.y) / pixelHeight * 2f - 1f : 0f;
            direction = (t.rotation * new Vector3(nx * halfWidth, ny * halfHeight, 1f)).normalized;
        }
    }
}
