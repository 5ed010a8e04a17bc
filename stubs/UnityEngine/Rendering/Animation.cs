// Stand-in for the Unity engine (see README.md): Animation, the legacy clip player (samples its clip and sends the clip's events each frame), and WrapMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        Default = 0
    }

    /// <summary>
    /// A playing Animation advances by Time.deltaTime at the end of each frame (from
    /// Host.EndOfFrameHooks): it samples its clip, sends each event passed (prev, now] to the
    /// object's scripts by name, whatever their access, and stops at the clip's end unless it loops.
    /// </summary>
    public class Animation : Behaviour
    {
        private static readonly List<Animation> playing__ = new List<Animation>();
        private static readonly Action tick__ = Tick;
        private float time__;

        public AnimationClip clip { get; set; }

        public WrapMode wrapMode { get; set; }

        public bool isPlaying
        {
            get { return playing__.Contains(this); }
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            time__ = 0f;
            clip.SampleAnimation(gameObject, 0f);
            if (!playing__.Contains(this))
            {
                playing__.Add(this);
            }
            if (!Host.EndOfFrameHooks.Contains(tick__))
            {
                Host.EndOfFrameHooks.Add(tick__);
            }
            return true;
        }

        private static void Tick()
        {
            foreach (Animation a in playing__.ToArray())
            {
                if (a == null || a.clip == null)
                {
                    playing__.Remove(a);
                }
                else if (a.enabled && a.gameObject.activeInHierarchy)
                {
                    a.Advance(Time.deltaTime);
                }
            }
        }

        private void Advance(float dt)
        {
            float length = clip.length;
            float prev = time__;
            time__ += dt;
            bool ended = time__ >= length;
            float now = ended ? length : time__;
            clip.SampleAnimation(gameObject, now);
            foreach (AnimationEvent e in clip.events)
            {
                if (e.time > prev && e.time <= now || prev == 0f && e.time == 0f)
                {
                    Host.SendMessage(gameObject, e.functionName);
                }
            }
            if (ended)
            {
                if (wrapMode == WrapMode.Loop && length > 0f)
                {
                    time__ -= length;
                }
                else
                {
                    playing__.Remove(this);
                }
            }
        }
    }
}
