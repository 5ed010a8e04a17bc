namespace DalvaVik
{
    /// <summary>
    /// Screen shots: prepared when the track starts, one every ShotInterval frames, its name kept in
    /// the track file as "frame,name".
    /// </summary>
    internal abstract class ScreenTrackManager : BaseTrackerManager
    {
        private const int ShotInterval = 30;

        protected ScreenTrackManager() : base("screen", 200)
        {
        }

        protected abstract void Prepare();

        protected abstract string GetTargetLogName();

        protected abstract string LogFile { get; set; }

        public abstract bool Shot(string path);

        public override void StartTrack()
        {
            base.StartTrack();
            Prepare();
        }

        public override void UpdateAtEnd()
        {
            base.UpdateAtEnd();
            if (Enabled && CoreUtils.frameId % ShotInterval == 0)
            {
                LogFile = GetTargetLogName();
                TrackWriter.WriteToBuffer(CoreUtils.frameId + "," + LogFile);
            }
        }
    }
}
