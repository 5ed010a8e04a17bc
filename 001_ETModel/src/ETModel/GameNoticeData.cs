namespace ETModel
{
    /// <summary>
    /// One notice page. NoticeId comes first, since it is the key.
    /// </summary>
    public class GameNoticeData
    {
        public int NoticeId;
        public string NoticePageSignTime;
        public bool IsRead;
        public string NoticePicture;
        public string NoticeName;
        public string NoticeContent;
        public string NoticePageSign;
    }
}
