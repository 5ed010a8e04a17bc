// Stand-in for the Unity engine (see README.md): ParticleSystem (its loop flag and whether it plays; no particles are simulated).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing__;

        [Obsolete("loop property is deprecated. Use main.loop instead.")]
        public bool loop { get; set; } = true;

        public bool isPlaying
        {
            get { return playing__; }
        }

        public void Play()
        {
            playing__ = true;
        }
    }
}
