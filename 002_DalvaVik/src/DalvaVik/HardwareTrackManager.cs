/*
 * Adds the settings and paths that hardware trackers share: a 200-line writer, a flush interval
 * and a counter mask read from config, the id-map and frame-info paths, and the shared frame
 * counter. Each end-of-frame update goes to the subclass's CheckInfoToWrite.
 */
using System.Collections.Generic;
using System.IO;

namespace DalvaVik
{
    /// <summary>
    /// Hardware counters, checked at the end of each frame. Config keys: "flushInterval" (frames,
    /// 30) and "hardwareMask" (which counters, 3).
    /// </summary>
    internal abstract class HardwareTrackManager : BaseTrackerManager
    {
        protected HardwareTrackManager(string extension) : base(extension, 200)
        {
        }

        protected string HdIdmapPath
        {
            get { return Path.Combine(CoreUtils.FinalDataPath, "hd_idmap.txt"); }
        }

        protected string FrameinfoPath
        {
            get { return Path.Combine(CoreUtils.FinalDataPath, "hd_frameinfo.txt"); }
        }

        protected int FlushInterval { get; private set; }

        protected int MaskInto2Write { get; private set; }

        protected int CurrentFrame
        {
            get { return CoreUtils.frameId; }
        }

        protected override void InitWithConfig(Dictionary<string, string> config)
        {
            string value;
            int n;
            // A missing key, or a value int.TryParse rejects, gives the default, e.g.
            // flushInterval=abc gives 30; zero and negative values are kept as given.
            FlushInterval = config.TryGetValue("flushInterval", out value) && int.TryParse(value, out n) ? n : 30;
            MaskInto2Write = config.TryGetValue("hardwareMask", out value) && int.TryParse(value, out n) ? n : 3;
        }

        protected abstract void CheckInfoToWrite();

        protected override void DoUpdateAtEnd()
        {
            CheckInfoToWrite();
        }
    }
}
