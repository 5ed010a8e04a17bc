// Stand-in for the Unity engine (see README.md): AudioClip, a placeholder that knows its name and length.
namespace UnityEngine
{
    /// <summary>
    /// No samples are kept. A clip loaded from a WAV file has its length from the header; other
    /// placeholders have length 0.
    /// </summary>
    public sealed class AudioClip : Object
    {
        internal float length__;
        internal int frequency__ = 44100;
        internal int channels__ = 1;

        internal AudioClip()
        {
        }

        public float length
        {
            get { return length__; }
        }
    }
}
