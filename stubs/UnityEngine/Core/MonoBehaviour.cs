// Stand-in for the Unity engine (see README.md): MonoBehaviour, the base of scripts (messages by name, coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// The engine finds the messages (Awake, OnEnable, Start, Update, ...) by name, whatever their
    /// access; see Runtime for the order.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken__;
        internal bool started__;
        internal bool enableCalled__;
        internal bool inOnEnable__;

        /// <summary>
        /// Runs the routine up to its first yield now; null (with an error) on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>
        /// Calls the method of this name (any access, no parameters) after time seconds of game
        /// time. It runs even when the behaviour is disabled or the object inactive, as in Unity.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }
    }
}
