using System.IO;
using System.Xml;

namespace ETModel
{
    /// <summary>
    /// The game notices, keyed by NoticeId. Instance starts as an empty table, and the last loaded
    /// or filled table replaces it.
    /// </summary>
    public class GameNoticeConfig : XXBaseConfig<GameNoticeData, int>
    {
        public static GameNoticeConfig Instance { get; private set; } = new GameNoticeConfig();

        private int keyIndex;

        private GameNoticeConfig()
        {
        }

        public GameNoticeConfig(string url, int nKeyIndex) : base(url, nKeyIndex)
        {
            this.keyIndex = nKeyIndex;
            Instance = this;
        }

        /// <summary>
        /// Replaces the rows with those of a downloaded XML text.
        /// </summary>
        public void Fill(string text)
        {
            DictData.Clear();
            Parse(XmlReader.Create(new StringReader(text)), this.keyIndex);
        }
    }
}
