// Stand-in for the Unity engine (see README.md): Physics.Raycast against the scene's colliders, RaycastHit, Collision and ContactPoint.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 point__;
        internal Vector3 normal__;
        internal float distance__;
        internal Collider collider__;

        public Vector3 point
        {
            get { return point__; }
            set { point__ = value; }
        }

        /// <summary>
        /// This stub always gives the hit collider's own transform; Unity's RaycastHit.transform
        /// gives the transform of the Rigidbody attached to the hit collider when there is one
        /// (which can be on a parent object), and the collider's transform only otherwise.
        /// </summary>
        public Transform transform
        {
            get { return collider__ == null ? null : collider__.transform; }
        }
    }

    /// <summary>
    /// Raycasts see the enabled colliders on active scene objects whose layer is in the mask (by
    /// default every layer but Ignore Raycast), triggers included; the nearest hit wins.
    /// </summary>
    public class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length < 1e-12f)
            {
                return false;
            }
            Vector3 d = direction / length;
            bool found = false;
            foreach (Collider collider in Runtime.ActiveSceneComponents<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (!collider.Intersect(origin, d, out distance, out normal) || distance > maxDistance)
                {
                    continue;
                }
                if (!found || distance < hitInfo.distance__)
                {
                    found = true;
                    hitInfo.distance__ = distance;
                    hitInfo.point__ = origin + d * distance;
                    hitInfo.normal__ = normal;
                    hitInfo.collider__ = collider;
                }
            }
            return found;
        }

        /// <summary>
        /// The physics step after FixedUpdate (nothing moves while timeScale is 0).
        /// </summary>
        internal static void Step(float dt)
        {
            if (Time.timeScale <= 0f)
            {
                return;
            }
            foreach (Rigidbody body in Runtime.ActiveSceneComponents<Rigidbody>())
            {
                body.Step(dt);
            }
        }
    }

    public struct ContactPoint
    {
        internal Vector3 point__;
        internal Vector3 normal__;
        internal Collider thisCollider__;
        internal Collider otherCollider__;

        public Vector3 normal
        {
            get { return normal__; }
        }
    }

    /// <summary>
    /// Made by Host.CreateCollision for OnCollisionEnter/Exit messages (contacts are not simulated).
    /// </summary>
    public class Collision
    {
        private readonly GameObject gameObject__;
        private readonly ContactPoint[] contacts__;

        internal Collision(GameObject other, Vector3 point, Vector3 normal)
        {
            gameObject__ = other;
            ContactPoint contact = new ContactPoint();
            contact.point__ = point;
            contact.normal__ = normal;
            contact.otherCollider__ = other == null ? null : other.GetComponent<Collider>();
            contacts__ = new[] { contact };
        }

        public GameObject gameObject
        {
            get { return gameObject__; }
        }

        public Transform transform
        {
            get { return gameObject__ == null ? null : gameObject__.transform; }
        }

        public ContactPoint[] contacts
        {
            get { return (ContactPoint[])contacts__.Clone(); }
        }
    }
}
