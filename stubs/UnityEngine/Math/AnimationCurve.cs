// Stand-in for the Unity engine (see README.md): AnimationCurve and Keyframe, Hermite curves between keys.
namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }

        public float value { get; set; }

        public float inTangent { get; set; }

        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys__;

        public AnimationCurve(params Keyframe[] keys)
        {
            keys__ = keys ?? new Keyframe[0];
        }

        public Keyframe[] keys
        {
            get { return keys__; }
        }

        /// <summary>
        /// A straight line from the start key to the end key.
        /// </summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>
        /// Cubic Hermite between the two keys around time (the first key's out tangent, the second's
        /// in tangent); held constant before the first key and after the last.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys__.Length == 0)
            {
                return 0f;
            }
            if (time <= keys__[0].time)
            {
                return keys__[0].value;
            }
            for (int i = 1; i < keys__.Length; i++)
            {
                Keyframe a = keys__[i - 1];
                Keyframe b = keys__[i];
                if (time > b.time)
                {
                    continue;
                }
                float dt = b.time - a.time;
                float t = (time - a.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                    + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return keys__[keys__.Length - 1].value;
        }
    }
}
