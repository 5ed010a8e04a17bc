using System.IO;
using System.Xml;

namespace ETModel
{
    /// <summary>
    /// The client versions, keyed by version string. Instance starts as an empty table, and the
    /// last loaded or filled table replaces it.
    /// </summary>
    public class VersionList : XXBaseConfig<VersionData, string>
    {
        public static VersionList Instance { get; private set; } = new VersionList();

        private VersionList()
        {
        }

        public VersionList(string url) : base(url, 0)
        {
            Instance = this;
        }

        /// <summary>
        /// The entry of this client's version, or null when it has none.
        /// </summary>
        public VersionData CurVersionData
        {
            get { return GetData(XXGameVersion.GameVersion); }
        }

        /// <summary>
        /// Replaces the rows with those of a downloaded XML text.
        /// </summary>
        public void Fill(string text)
        {
            DictData.Clear();
            Parse(XmlReader.Create(new StringReader(text)), 0);
        }
    }
}
