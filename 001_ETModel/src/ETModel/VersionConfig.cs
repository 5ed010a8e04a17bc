namespace ETModel
{
    /// <summary>
    /// Names of the files that the patch server serves.
    /// </summary>
    public static class VersionConfig
    {
        public const string VersionListName = "VersionListConfig.xml";
        public const string AnnouncementConfig = "GameNoticeConfig.xml";
        /// <summary>
        /// The bundle manifest: a line "name size md5" per bundle. The client ships its own in
        /// PathHelper.AppResPath; the last one downloaded is kept in PathHelper.AppHotfixResPath.
        /// </summary>
        public const string BundleManifestName = "BundleManifest.txt";
    }
}
