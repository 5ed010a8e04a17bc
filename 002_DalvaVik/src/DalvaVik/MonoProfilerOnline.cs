/*
 * Opens the marker writer on the first AddMarker and stamps each line with the frame current at
 * the call. Flush appends what is buffered and drops the writer, so a later marker opens a new one
 * that appends to the same file.
 */
using System.IO;

namespace DalvaVik
{
    /// <summary>
    /// Named markers of the profiled frames, written as "frame,name" to FinalDataPath/markers.txt.
    /// </summary>
    internal static class MonoProfilerOnline
    {
        private static TrackWriter _markers;

        public static void AddMarker(string name)
        {
            if (_markers == null)
            {
                _markers = new TrackWriter(Path.Combine(CoreUtils.FinalDataPath, "markers.txt"), 200);
            }
            _markers.WriteToBuffer(CoreUtils.frameId + "," + name);
        }

        internal static void Flush()
        {
            if (_markers != null)
            {
                _markers.Flush();
                _markers = null;
            }
        }
    }
}
