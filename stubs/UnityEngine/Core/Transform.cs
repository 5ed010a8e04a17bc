// Stand-in for the Unity engine (see README.md): Transform, the hierarchy and the local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        /// <summary>
        /// Only Self is declared in this stub, whereas Unity's Space also has World with the value
        /// 0; Rotate treats any value other than Self, such as (Space)0, as world space, which is
        /// how Unity handles World.
        /// </summary>
        Self = 1
    }

    /// <summary>
    /// Keeps local position, rotation and scale; world values are composed through the parents
    /// (world point = parent.TransformPoint(localPosition + localRotation * (localScale * p))).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parent__;
        internal readonly List<Transform> children__ = new List<Transform>();
        internal Vector3 localPosition__ = Vector3.zero;
        private Quaternion localRotation__ = Quaternion.identity;
        private Vector3 localScale__ = Vector3.one;
        private Vector3 eulerHint__;
        private bool eulerHintValid__;

        internal Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parent__; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children__.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children__.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children__[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// The transform goes last among the new parent's children. With worldPositionStays the
        /// world position, rotation and scale are kept, else the local ones. Moving under an
        /// inactive (or active) parent deactivates (or activates) the objects as in Unity.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parent__))
            {
                return;
            }
            if ((object)parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of " + name + " to itself or to one of its children.");
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Runtime.ChangeHierarchy(gameObject__, () =>
            {
                if ((object)parent__ != null)
                {
                    parent__.children__.Remove(this);
                }
                else
                {
                    Runtime.RemoveSceneRoot(this);
                }
                parent__ = parent;
                if ((object)parent != null)
                {
                    parent.children__.Add(this);
                }
                else
                {
                    Runtime.AddSceneRoot(this);
                }
                if (worldPositionStays)
                {
                    rotation = worldRotation;
                    Vector3 parentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
                    localScale = new Vector3(SafeDiv(worldScale.x, parentScale.x), SafeDiv(worldScale.y, parentScale.y), SafeDiv(worldScale.z, parentScale.z));
                    position = worldPosition;
                }
            });
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; (object)t != null; t = t.parent__)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A child by name, or a path "a/b/c" of child names; inactive children count too.
        /// </summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children__)
                {
                    if (child.gameObject__.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return (object)parent__ == null ? Runtime.RootIndex(this) : parent__.children__.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)parent__ == null)
            {
                Runtime.SetRootIndex(this, index);
                return;
            }
            List<Transform> list = parent__.children__;
            list.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > list.Count)
            {
                index = list.Count;
            }
            list.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children__.Count; i++)
            {
                yield return children__[i];
            }
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        internal virtual Vector3 GetLocalPosition()
        {
            return localPosition__;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            localPosition__ = value;
        }

        public Quaternion localRotation
        {
            get { return localRotation__; }
            set
            {
                localRotation__ = Normalize(value);
                eulerHintValid__ = false;
            }
        }

        public Vector3 localScale
        {
            get { return localScale__; }
            set { localScale__ = value; }
        }

        /// <summary>
        /// Reads back the angles last set (as Unity does), else the rotation's angles (0..360).
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return eulerHintValid__ ? eulerHint__ : localRotation__.eulerAngles; }
            set
            {
                localRotation__ = Quaternion.Euler(value);
                eulerHint__ = value;
                eulerHintValid__ = true;
            }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return (object)parent__ == null ? localPosition : parent__.TransformPoint(localPosition); }
            set { localPosition = (object)parent__ == null ? value : parent__.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parent__ == null ? localRotation__ : parent__.rotation * localRotation__; }
            set { localRotation = (object)parent__ == null ? value : Quaternion.Inverse(parent__.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// The product of the local scales (rotation skew is ignored).
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale__;
                for (Transform t = parent__; (object)t != null; t = t.parent__)
                {
                    s = Mul(s, t.localScale__);
                }
                return s;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        // ---- conversions ----

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + localRotation__ * Mul(localScale__, position);
            return (object)parent__ == null ? p : parent__.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)parent__ == null ? position : parent__.InverseTransformPoint(position);
            return Div(Quaternion.Inverse(localRotation__) * (p - localPosition), localScale__);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = (object)parent__ == null ? vector : parent__.InverseTransformVector(vector);
            return Div(Quaternion.Inverse(localRotation__) * v, localScale__);
        }

        // ---- movement ----

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation__ * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        /// <summary>
        /// Points forward at the position; nothing happens when it is this position.
        /// </summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude < 1e-6f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(direction, worldUp);
        }

        // ---- helpers ----

        internal static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(SafeDiv(a.x, b.x), SafeDiv(a.y, b.y), SafeDiv(a.z, b.z));
        }

        private static float SafeDiv(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (m < 1e-12f)
            {
                return Quaternion.identity;
            }
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
