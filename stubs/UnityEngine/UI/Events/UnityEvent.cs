// Stand-in for the Unity engine's UI (see README.md): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Holds the runtime listeners. There are no persistent (serialized) listeners in the stand-in.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> calls__ = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            calls__.Add(call);
        }

        /// <summary>
        /// A snapshot, so listeners added or removed during Invoke take effect from the next Invoke.
        /// </summary>
        protected Delegate[] GetCalls()
        {
            return calls__.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls__.Clear();
        }

        /// <summary>
        /// Used by Object.Instantiate: runtime listeners are not copied to the clone, as in Unity.
        /// </summary>
        internal UnityEventBase CloneForInstantiate()
        {
            UnityEventBase clone = (UnityEventBase)MemberwiseClone();
            clone.calls__ = new List<Delegate>();
            return clone;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
