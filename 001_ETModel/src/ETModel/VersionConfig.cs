namespace ETModel
{
    /// <summary>
    /// Names of the files that the patch server serves.
    /// </summary>
    public static class VersionConfig
    {
        public const string VersionListName = "VersionListConfig.xml";
        public const string AnnouncementConfig = "GameNoticeConfig.xml";
    }
}
