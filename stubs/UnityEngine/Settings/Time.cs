// Stand-in for the Unity engine (see README.md): Time, the frame clock that Host.Frame advances.
namespace UnityEngine
{
    /// <summary>
    /// Each Host.Frame(dt) is one frame of dt real seconds: unscaledDeltaTime = dt, deltaTime =
    /// dt * timeScale. Inside FixedUpdate deltaTime is fixedDeltaTime, as in Unity.
    /// realtimeSinceStartup adds up the frames' dt, so runs are repeatable.
    /// </summary>
    public static class Time
    {
        private static float deltaTime__;
        private static float unscaledDeltaTime__;
        private static float time__;
        private static float timeScale__ = 1f;
        private static int frameCount__;
        private static float fixedDeltaTime__ = 0.02f;
        private static double fixedPending__;
        internal static bool inFixedStep__;

        public static float deltaTime
        {
            get { return inFixedStep__ ? fixedDeltaTime__ : deltaTime__; }
        }

        public static float unscaledDeltaTime
        {
            get { return inFixedStep__ ? fixedUnscaledDeltaTime : unscaledDeltaTime__; }
        }

        public static float time
        {
            get { return time__; }
        }

        public static float timeScale
        {
            get { return timeScale__; }
            set { timeScale__ = value < 0f ? 0f : value; }
        }

        public static int frameCount
        {
            get { return frameCount__; }
        }

        public static float fixedDeltaTime
        {
            get { return fixedDeltaTime__; }
            set { fixedDeltaTime__ = value; }
        }

        /// <summary>
        /// fixedDeltaTime in real seconds (fixedDeltaTime / timeScale; fixedDeltaTime at scale 0).
        /// </summary>
        public static float fixedUnscaledDeltaTime
        {
            get { return timeScale__ > 0f ? fixedDeltaTime__ / timeScale__ : fixedDeltaTime__; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount__++;
            unscaledDeltaTime__ = dt;
            deltaTime__ = dt * timeScale__;
            time__ += deltaTime__;
            fixedPending__ += deltaTime__;
        }

        /// <summary>
        /// Takes one fixed step from the frame time not yet stepped; false when less than
        /// fixedDeltaTime is left (the rest waits for the next frame).
        /// </summary>
        internal static bool TakeFixedStep()
        {
            if (fixedPending__ < fixedDeltaTime__)
            {
                return false;
            }
            fixedPending__ -= fixedDeltaTime__;
            return true;
        }

        internal static void Reset()
        {
            deltaTime__ = 0f;
            unscaledDeltaTime__ = 0f;
            time__ = 0f;
            timeScale__ = 1f;
            frameCount__ = 0;
            fixedDeltaTime__ = 0.02f;
            fixedPending__ = 0;
            inFixedStep__ = false;
        }
    }
}
