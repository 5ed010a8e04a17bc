// Stand-in for Google.Protobuf (see README.md): tag layout of the wire format.
namespace Google.Protobuf
{
    /// <summary>
    /// A tag is (field number &lt;&lt; 3) | wire type, written as a varint.
    /// </summary>
    internal static class WireFormat
    {
        public const int Varint = 0;
        public const int Fixed64 = 1;
        public const int LengthDelimited = 2;
        public const int StartGroup = 3;
        public const int EndGroup = 4;
        public const int Fixed32 = 5;

        public static int GetTagWireType(uint tag)
        {
            return (int)(tag & 7);
        }

        public static int GetTagFieldNumber(uint tag)
        {
            return (int)(tag >> 3);
        }
    }
}
