namespace ETModel
{
    /// <summary>
    /// One client version: whether it may still enter the game.
    /// </summary>
    public class VersionData
    {
        public string Version;
        public bool OpenState;
    }
}
