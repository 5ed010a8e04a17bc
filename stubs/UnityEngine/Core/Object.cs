// Stand-in for the Unity engine (see README.md): Object, the base of every engine object (name, instance id, a destroyed object equals null, Instantiate, Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId__;

        private int instanceId__;
        private string name__ = string.Empty;

        /// <summary>
        /// Set when the object is destroyed; from then on it compares equal to null.
        /// </summary>
        internal bool destroyed__;

        public Object()
        {
            instanceId__ = NewInstanceId();
        }

        /// <summary>
        /// A Component's name is its GameObject's name, as in Unity.
        /// </summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return name__;
        }

        internal virtual void SetName(string value)
        {
            name__ = value ?? string.Empty;
        }

        public int GetInstanceID()
        {
            return instanceId__;
        }

        internal static int NewInstanceId()
        {
            nextInstanceId__++;
            return nextInstanceId__;
        }

        /// <summary>
        /// A shallow copy with a new instance id, not destroyed: the start of every clone.
        /// </summary>
        internal Object CloneShallow()
        {
            Object clone = (Object)MemberwiseClone();
            clone.instanceId__ = NewInstanceId();
            clone.destroyed__ = false;
            return clone;
        }

        /// <summary>
        /// Called once when the object is destroyed, after the messages (engine clean-up).
        /// </summary>
        internal virtual void OnDestroyed()
        {
        }

        internal static bool IsAlive(Object o)
        {
            return (object)o != null && !o.destroyed__;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null)
            {
                return false;
            }
            return CompareObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return instanceId__;
        }

        private static bool CompareObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return !IsAlive(lhs);
            }
            if (lhsNull)
            {
                return !IsAlive(rhs);
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        // ---- Destroy ----

        /// <summary>
        /// Destroyed at the end of the current frame (OnDisable then OnDestroy are sent).
        /// </summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Destroyed at the end of the first frame at least t seconds (game time) from now.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
            {
                return;
            }
            Runtime.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Runtime.DestroyNow(obj);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// There is one scene and it is never unloaded, so this only keeps a flag.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.dontDestroyOnLoad__ = true;
            }
        }

        // ---- Find ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in Runtime.FindSceneObjects(typeof(T)))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }
    }
}
