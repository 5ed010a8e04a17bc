// Stand-in for the Unity engine (see README.md): AnimationClip (float curves on component properties, events), AnimationCurve, Keyframe, AnimationEvent.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Linear between keys (Unity's tangents are not simulated), constant outside them.
    /// </summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float span = keys[i].time - keys[i - 1].time;
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, span > 0f ? (time - keys[i - 1].time) / span : 1f);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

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
