// Stand-in for the Unity engine (see README.md): SystemInfo and QualitySettings, plain values (the host sets the gyroscope support).
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        internal static bool supportsGyroscope__;

        /// <summary>
        /// False unless the host calls Host.SetGyroscope(true, ...).
        /// </summary>
        public static bool supportsGyroscope
        {
            get { return supportsGyroscope__; }
        }
    }

    public sealed class QualitySettings
    {
        private static int vSyncCount__ = 1;

        /// <summary>
        /// Kept only: there is no display.
        /// </summary>
        public static int vSyncCount
        {
            get { return vSyncCount__; }
            set { vSyncCount__ = value; }
        }

        internal static void Reset()
        {
            vSyncCount__ = 1;
        }
    }
}
