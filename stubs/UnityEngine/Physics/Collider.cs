// Stand-in for the Unity engine (see README.md): the colliders that Physics.Raycast can hit (box and capsule).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A ray that starts inside a collider does not hit it, as in Unity.
    /// </summary>
    public class Collider : Component
    {
        private bool enabled__ = true;

        public bool enabled
        {
            get { return enabled__; }
            set { enabled__ = value; }
        }

        /// <summary>
        /// The distance along the (normalized) ray to the hit and the surface normal there.
        /// </summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        /// <summary>
        /// A hit computed in local space (ray and result go through the transform, scale included).
        /// </summary>
        internal bool IntersectLocal(Vector3 origin, Vector3 direction, Func<Vector3, Vector3, Tuple<float, Vector3>> local, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 localOrigin = t.InverseTransformPoint(origin);
            Vector3 localDirection = t.InverseTransformVector(direction);
            Tuple<float, Vector3> hit = local(localOrigin, localDirection);
            if (hit == null)
            {
                return false;
            }
            Vector3 worldPoint = t.TransformPoint(localOrigin + localDirection * hit.Item1);
            distance = (worldPoint - origin).magnitude;
            Vector3 scale = t.lossyScale;
            Vector3 n = hit.Item2;
            normal = (t.rotation * new Vector3(scale.x != 0f ? n.x / scale.x : 0f, scale.y != 0f ? n.y / scale.y : 0f, scale.z != 0f ? n.z / scale.z : 0f)).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            return IntersectLocal(origin, direction, Slab, out distance, out normal);
        }

        private Tuple<float, Vector3> Slab(Vector3 o, Vector3 d)
        {
            Vector3 min = center - size * 0.5f;
            Vector3 max = center + size * 0.5f;
            float tNear = float.NegativeInfinity;
            float tFar = float.PositiveInfinity;
            int axisNear = -1;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] mins = { min.x, min.y, min.z };
            float[] maxs = { max.x, max.y, max.z };
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-12f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i];
                float t2 = (maxs[i] - os[i]) / ds[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    s = 1f;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axisNear = i;
                    sign = s;
                }
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar)
                {
                    return null;
                }
            }
            if (axisNear < 0 || tNear < 0f)
            {
                return null;
            }
            Vector3 n = axisNear == 0 ? new Vector3(sign, 0f, 0f) : axisNear == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            return Tuple.Create(tNear, n);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>
        /// The axis: 0 x, 1 y, 2 z.
        /// </summary>
        public int direction { get; set; } = 1;

        internal override bool Intersect(Vector3 origin, Vector3 rayDirection, out float distance, out Vector3 normal)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            float sx = Math.Abs(scale.x);
            float sy = Math.Abs(scale.y);
            float sz = Math.Abs(scale.z);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = direction == 0 ? sx : direction == 2 ? sz : sy;
            float r = radius * (direction == 0 ? Math.Max(sy, sz) : direction == 2 ? Math.Max(sx, sy) : Math.Max(sx, sz));
            float half = Math.Max(0f, height * 0.5f * axisScale - r);
            Vector3 c = t.TransformPoint(center);
            Vector3 worldAxis = (t.rotation * axis).normalized;
            return Shapes.Capsule(origin, rayDirection, c - worldAxis * half, c + worldAxis * half, r, out distance, out normal);
        }
    }

    internal static class Shapes
    {
        internal static bool Sphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 oc = origin - center;
            float c = Vector3.Dot(oc, oc) - radius * radius;
            if (c <= 0f)
            {
                return false;
            }
            float b = Vector3.Dot(oc, direction);
            float h = b * b - c;
            if (h < 0f)
            {
                return false;
            }
            float t = -b - (float)Math.Sqrt(h);
            if (t < 0f)
            {
                return false;
            }
            distance = t;
            normal = (origin + direction * t - center).normalized;
            return true;
        }

        internal static bool Capsule(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if ((origin - Closest(a, b, origin)).magnitude <= radius)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            Vector3 ba = b - a;
            Vector3 oa = origin - a;
            float baba = Vector3.Dot(ba, ba);
            if (baba > 1e-12f)
            {
                float bard = Vector3.Dot(ba, direction);
                float baoa = Vector3.Dot(ba, oa);
                float rdoa = Vector3.Dot(direction, oa);
                float oaoa = Vector3.Dot(oa, oa);
                float qa = baba - bard * bard;
                float qb = baba * rdoa - baoa * bard;
                float qc = baba * oaoa - baoa * baoa - radius * radius * baba;
                float h = qb * qb - qa * qc;
                if (qa > 1e-12f && h >= 0f)
                {
                    float t = (-qb - (float)Math.Sqrt(h)) / qa;
                    float y = baoa + t * bard;
                    if (t >= 0f && y > 0f && y < baba)
                    {
                        best = t;
                    }
                }
            }
            float ts;
            Vector3 ns;
            if (Sphere(origin, direction, a, radius, out ts, out ns) && ts < best)
            {
                best = ts;
            }
            if (Sphere(origin, direction, b, radius, out ts, out ns) && ts < best)
            {
                best = ts;
            }
            if (float.IsPositiveInfinity(best))
            {
                return false;
            }
            Vector3 p = origin + direction * best;
            distance = best;
            normal = (p - Closest(a, b, p)).normalized;
            return true;
        }

        private static Vector3 Closest(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = Vector3.Dot(ab, ab);
            if (len < 1e-12f)
            {
                return a;
            }
            float t = Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / len));
            return a + ab * t;
        }
    }
}
