/*
 * Captures Android libEGL log output into gl.log for each tracking session and tags it with frame
 * numbers. StartTrack clears logcat and starts a logcat process that writes only libEGL lines to
 * the file. Each frame end logs a "WelvanoFrame:<id>" line under the same tag, so the file
 * interleaves GL messages with frame markers, and StopTrack destroys that process.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DalvaVik
{
    internal class GltraceTrackManager : BaseTrackerManager
    {
        /// <summary>
        /// Runs logcat -c first so the file starts without older buffered lines; the filter
        /// "libEGL:D *:S" keeps libEGL at debug level and above and silences all other tags.
        /// </summary>
        public static void ReadLogToFile(string file)
        {
            var runClass = new AndroidJavaClass("java.lang.Runtime");
            var runtime = runClass.CallStatic<AndroidJavaObject>("getRuntime");

            var clearCmd = new[] { "logcat", "-c" };
            runtime.Call<AndroidJavaObject>("exec", new object[] { clearCmd });

            var captureCmd = new[] { "logcat", "-f", file, "libEGL:D *:S" };
            logProcess = runtime.Call<AndroidJavaObject>("exec", new object[] { captureCmd });
        }

        private static AndroidJavaObject logProcess;
        private AndroidJavaClass logClass;

        public GltraceTrackManager(string extension, int bufferSize = 200)
            : base(extension, bufferSize)
        {
            logClass = new AndroidJavaClass("android.util.Log");
        }

        public override void StartTrack()
        {
            base.StartTrack();
            ReadLogToFile(CoreUtils.FinalDataPath + "/gl.log");
        }

        public override void StopTrack()
        {
            base.StopTrack();
            logProcess.Call("destroy");
        }

        protected override void DoUpdateAtEnd()
        {
            if (null != logClass)
            {
                logClass.CallStatic<int>("d", "libEGL", "WelvanoFrame:" + CoreUtils.frameId);
            }
        }

        protected override void InitWithConfig(Dictionary<string, string> config)
        {
        }
    }
}
