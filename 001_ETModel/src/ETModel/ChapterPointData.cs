using Google.Protobuf;

namespace ETModel
{
    /// <summary>
    /// An element of ChapterMapData's point list. Nothing reads its fields, so they are skipped.
    /// </summary>
    public class ChapterPointData : IMessage
    {
        public static MessageParser<ChapterPointData> Parser { get { return _parser; } }
        private static readonly MessageParser<ChapterPointData> _parser = new MessageParser<ChapterPointData>(() => (ChapterPointData)MessagePool.Instance.Fetch(typeof(ChapterPointData)));

        public void WriteTo(CodedOutputStream output)
        {
        }

        public int CalculateSize()
        {
            return 0;
        }

        public void MergeFrom(CodedInputStream input)
        {
            while (input.ReadTag() != 0)
            {
                input.SkipLastField();
            }
        }
    }
}
