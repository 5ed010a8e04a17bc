// Stand-in for the Unity engine (see README.md): Screen, the size the host sets with Host.SetScreen.
namespace UnityEngine
{
    public static class Screen
    {
        private static int width__ = 1920;
        private static int height__ = 1080;
        private static int sleepTimeout__ = SleepTimeout.SystemSetting;

        public static int width
        {
            get { return width__; }
        }

        public static int height
        {
            get { return height__; }
        }

        /// <summary>
        /// Kept only (SleepTimeout.NeverSleep or SystemSetting or seconds).
        /// </summary>
        public static int sleepTimeout
        {
            get { return sleepTimeout__; }
            set { sleepTimeout__ = value; }
        }

        internal static void Set(int width, int height)
        {
            width__ = width;
            height__ = height;
        }

        internal static void Reset()
        {
            width__ = 1920;
            height__ = 1080;
            sleepTimeout__ = SleepTimeout.SystemSetting;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
