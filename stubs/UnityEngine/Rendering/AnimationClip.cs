// Stand-in for the Unity engine (see README.md): AnimationClip (float curves on component properties, events) and AnimationEvent.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time { get; set; }

        public string functionName { get; set; }
    }

    /// <summary>
    /// Its length is the last key time of its curves. A curve drives a float or Vector2/3 property
    /// or field of a component under the animated object: relativePath "" is the object itself,
    /// propertyName is "localPosition.x" (or Unity's serialized "m_LocalPosition.x").
    /// </summary>
    public class AnimationClip : Object
    {
        private readonly List<(string path, Type type, string property, AnimationCurve curve)> curves__ = new List<(string, Type, string, AnimationCurve)>();
        private readonly List<AnimationEvent> events__ = new List<AnimationEvent>();

        public float length
        {
            get
            {
                float end = 0f;
                foreach (var c in curves__)
                {
                    foreach (Keyframe k in c.curve.keys)
                    {
                        end = Math.Max(end, k.time);
                    }
                }
                return end;
            }
        }

        public AnimationEvent[] events
        {
            get { return events__.ToArray(); }
        }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves__.Add((relativePath, type, propertyName, curve));
        }

        public void AddEvent(AnimationEvent evt)
        {
            events__.Add(evt);
        }

        /// <summary>
        /// Sets every curve's property to its value at the time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time)
        {
            foreach (var c in curves__)
            {
                Transform t = c.path.Length == 0 ? go.transform : go.transform.Find(c.path);
                Component target = t == null ? null : t.GetComponent(c.type);
                if (target != null)
                {
                    SetProperty(target, c.property, c.curve.Evaluate(time));
                }
            }
        }

        private static void SetProperty(Component target, string property, float value)
        {
            string[] parts = property.Split('.');
            string name = parts[0].StartsWith("m_") ? char.ToLowerInvariant(parts[0][2]) + parts[0].Substring(3) : parts[0];
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = target.GetType().GetProperty(name, flags);
            FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
            object current = p != null ? p.GetValue(target) : f?.GetValue(target);
            if (current == null)
            {
                return;
            }
            if (parts.Length > 1)
            {
                FieldInfo axis = current.GetType().GetField(parts[1]);
                axis.SetValue(current, value);
            }
            else
            {
                current = value;
            }
            if (p != null)
            {
                p.SetValue(target, current);
            }
            else
            {
                f.SetValue(target, current);
            }
        }
    }
}
