/*
 * Gives every tracker the same life. Init hands the config to the subclass's InitWithConfig, and
 * StartTrack opens the track's writer and enables the tracker. UpdateAtEnd forwards to
 * DoUpdateAtEnd only while enabled, and StopTrack disables the tracker and flushes its writer.
 * Subclasses write their lines through TrackWriter.
 */
using System.Collections.Generic;
using System.IO;

namespace DalvaVik
{
    /// <summary>
    /// One kind of track: started, updated at the end of each frame while enabled, stopped. Its
    /// data file is FinalDataPath/track.&lt;extension&gt; (none for an empty extension).
    /// </summary>
    internal abstract class BaseTrackerManager
    {
        private readonly string _extension;
        private readonly int _bufferSize;

        protected BaseTrackerManager(string extension, int bufferSize)
        {
            _extension = extension;
            _bufferSize = bufferSize;
        }

        public bool Enabled { get; private set; }

        protected TrackWriter TrackWriter { get; private set; }

        public void Init(Dictionary<string, string> config)
        {
            InitWithConfig(config);
        }

        protected abstract void InitWithConfig(Dictionary<string, string> config);

        public virtual void StartTrack()
        {
            if (_extension != "")
            {
                // The writer buffers _bufferSize lines before each append, e.g. 200 lines are
                // collected before the file first grows.
                TrackWriter = new TrackWriter(Path.Combine(CoreUtils.FinalDataPath, "track." + _extension), _bufferSize);
            }
            Enabled = true;
        }

        public virtual void StopTrack()
        {
            // Cleared before flushing, so no DoUpdateAtEnd runs after the stop.
            Enabled = false;
            if (TrackWriter != null)
            {
                TrackWriter.Flush();
            }
        }

        public virtual void UpdateAtEnd()
        {
            if (Enabled)
            {
                DoUpdateAtEnd();
            }
        }

        protected abstract void DoUpdateAtEnd();
    }
}
