// Stand-in for the Unity engine (see README.md): coroutines (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine) and Invoke by method name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Resumes in the first frame at least this many seconds of game time later.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        /// <summary>
        /// The class has no constructor taking seconds, unlike Unity's WaitForSeconds(float), so
        /// nothing sets this readonly field and it stays zero; a coroutine yielding one resumes on
        /// the next frame, as with yielding null.
        /// </summary>
        internal readonly float seconds__;
    }

    /// <summary>
    /// Resumes at the end of the frame, after OnGUI and the UI rebuild.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner__;
        internal IEnumerator routine__;
        internal readonly Stack<IEnumerator> stack__ = new Stack<IEnumerator>();
        internal bool done__;
        internal object waitFor__;
        internal int readyFrame__;
        internal float resumeTime__;
        internal bool endOfFrame__;

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// A yielded IEnumerator runs nested (at once, in the same coroutine). Null and any value
    /// that is not a known instruction resume on the next frame.
    /// </summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> running__ = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed__ || !owner.gameObject__.inScene__ || !owner.gameObject__.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine();
            coroutine.owner__ = owner;
            coroutine.routine__ = routine;
            coroutine.stack__.Push(routine);
            running__.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done__)
            {
                IEnumerator top = coroutine.stack__.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.done__ = true;
                    return;
                }
                if (coroutine.done__)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack__.Pop();
                    if (coroutine.stack__.Count == 0)
                    {
                        coroutine.done__ = true;
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    coroutine.stack__.Push(nested);
                    continue;
                }
                Wait(coroutine, yielded);
                return;
            }
        }

        private static void Wait(Coroutine coroutine, object yielded)
        {
            coroutine.waitFor__ = yielded;
            coroutine.endOfFrame__ = yielded is WaitForEndOfFrame;
            if (coroutine.endOfFrame__ && Runtime.InFrame && !Runtime.PastEndOfFrame)
            {
                coroutine.readyFrame__ = Time.frameCount;
            }
            else
            {
                coroutine.readyFrame__ = Time.frameCount + 1;
            }
            WaitForSeconds seconds = yielded as WaitForSeconds;
            if (seconds != null)
            {
                coroutine.resumeTime__ = Time.time + seconds.seconds__;
            }
        }

        private static bool Ready(Coroutine coroutine, bool endOfFrame)
        {
            if (coroutine.endOfFrame__ != endOfFrame || Time.frameCount < coroutine.readyFrame__)
            {
                return false;
            }
            object yielded = coroutine.waitFor__;
            if (yielded is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeTime__;
            }
            Coroutine other = yielded as Coroutine;
            if (other != null)
            {
                return other.done__;
            }
            AsyncOperation operation = yielded as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            return true;
        }

        /// <summary>
        /// Resumes the coroutines that are ready: the normal ones after Update, the
        /// WaitForEndOfFrame ones at the end of the frame.
        /// </summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine coroutine in running__.ToArray())
            {
                if (coroutine.done__)
                {
                    continue;
                }
                if (coroutine.owner__.destroyed__)
                {
                    coroutine.done__ = true;
                    continue;
                }
                if (Ready(coroutine, endOfFrame))
                {
                    Step(coroutine);
                }
            }
            running__.RemoveAll(c => c.done__);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner__, owner))
            {
                routine.done__ = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in running__)
            {
                if (ReferenceEquals(coroutine.owner__, owner))
                {
                    coroutine.done__ = true;
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine coroutine in running__)
            {
                coroutine.done__ = true;
            }
            running__.Clear();
        }
    }

    /// <summary>
    /// Invoke and InvokeRepeating: due calls run once per frame after Update, in order of their
    /// due time, until the behaviour is destroyed or the call cancelled.
    /// </summary>
    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
            public bool Cancelled;
        }

        private static readonly List<Entry> entries__ = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            Entry entry = new Entry();
            entry.Owner = owner;
            entry.Method = method;
            entry.Time = UnityEngine.Time.time + Math.Max(0f, time);
            entry.Repeat = repeat;
            entries__.Add(entry);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry entry in entries__)
            {
                if (ReferenceEquals(entry.Owner, owner) && (method == null || entry.Method == method))
                {
                    entry.Cancelled = true;
                }
            }
            entries__.RemoveAll(e => e.Cancelled);
        }

        internal static void Run()
        {
            float now = UnityEngine.Time.time;
            List<Entry> due = entries__.FindAll(e => !e.Cancelled && e.Time <= now);
            due.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (Entry entry in due)
            {
                if (entry.Cancelled)
                {
                    continue;
                }
                if (entry.Owner.destroyed__)
                {
                    entry.Cancelled = true;
                    continue;
                }
                if (entry.Repeat > 0f)
                {
                    entry.Time += entry.Repeat;
                    if (entry.Time <= now)
                    {
                        entry.Time = now + entry.Repeat;
                    }
                }
                else
                {
                    entry.Cancelled = true;
                }
                if (Runtime.FindMessage(entry.Owner.GetType(), entry.Method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.Owner.GetType().Name + "." + entry.Method + " couldn't be called.");
                    continue;
                }
                Runtime.Send(entry.Owner, entry.Method);
            }
            entries__.RemoveAll(e => e.Cancelled);
        }

        internal static void Clear()
        {
            entries__.Clear();
        }
    }
}
