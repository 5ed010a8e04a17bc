// Stand-in for the Unity engine (see README.md): AudioSource, which records what it is asked to play (nothing is heard).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Play, PlayDelayed, PlayOneShot and PlayClipAtPoint add the clip's name to Host.PlayedClips.
    /// A playing source counts time (times pitch) at the end of each frame and stops at the end
    /// of the clip unless it loops (a placeholder clip of length 0 stops at the end of the frame).
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private static readonly List<AudioSource> playing__ = new List<AudioSource>();

        private bool isPlaying__;
        private bool paused__;
        private float time__;
        private float delay__;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            Host.RecordPlay(clip);
            time__ = 0f;
            delay__ = delay;
            paused__ = false;
            isPlaying__ = clip != null;
            if (isPlaying__ && !playing__.Contains(this))
            {
                playing__.Add(this);
            }
        }

        public void Stop()
        {
            isPlaying__ = false;
            paused__ = false;
            time__ = 0f;
            playing__.Remove(this);
        }

        public void Pause()
        {
            paused__ = true;
        }

        public void UnPause()
        {
            paused__ = false;
        }

        internal override void OnDestroyed()
        {
            playing__.Remove(this);
        }

        internal static void Tick(float deltaTime)
        {
            foreach (AudioSource source in playing__.ToArray())
            {
                if (source.destroyed__)
                {
                    playing__.Remove(source);
                    continue;
                }
                if (source.paused__)
                {
                    continue;
                }
                float step = deltaTime;
                if (source.delay__ > 0f)
                {
                    float used = System.Math.Min(source.delay__, step);
                    source.delay__ -= used;
                    step -= used;
                }
                source.time__ += step * System.Math.Abs(source.pitch);
                float length = source.clip == null ? 0f : source.clip.length;
                if (source.time__ >= length && source.delay__ <= 0f)
                {
                    if (source.loop && length > 0f)
                    {
                        source.time__ %= length;
                    }
                    else if (!source.loop)
                    {
                        source.isPlaying__ = false;
                        source.time__ = 0f;
                        playing__.Remove(source);
                    }
                }
            }
        }

        internal static void Reset()
        {
            playing__.Clear();
        }
    }
}
