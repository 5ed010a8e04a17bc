// Stand-in for the Unity engine (see README.md): ParticleSystem, its loop and emission flags and play state (no particles are simulated).
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [Obsolete("loop property is deprecated. Use main.loop instead.")]
        public bool loop { get; set; } = true;

        [Obsolete("enableEmission property is deprecated. Use emission.enabled instead.")]
        public bool enableEmission { get; set; } = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            Play(true);
        }

        /// <summary>
        /// Plays this system and, when asked, the systems of its children.
        /// </summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                ps.isPlaying = true;
            }
        }
    }
}
