/*
 * Writes and reads the three coordinates in protobuf wire format by hand. WriteTo and
 * CalculateSize both skip zero fields, as proto3 does for defaults, so the size they compute
 * matches the bytes written. MergeFrom resets all three fields before reading, so a reused
 * instance keeps no old values.
 */
using Google.Protobuf;

namespace ETModel
{
    /// <summary>
    /// A map position in fixed point: X, Y and Z are fields 1 to 3 as varints, scaled by
    /// GlobalConfig.Correction where they are read.
    /// </summary>
    public class MVector3 : IMessage
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }

        public static MessageParser<MVector3> Parser { get { return _parser; } }
        /// <summary>
        /// The parser takes its instances from MessagePool, which can return a used object; the
        /// reset in MergeFrom clears it before use.
        /// </summary>
        private static readonly MessageParser<MVector3> _parser = new MessageParser<MVector3>(() => (MVector3)MessagePool.Instance.Fetch(typeof(MVector3)));

        public void WriteTo(CodedOutputStream output)
        {
            if (X != 0)
            {
                // The tag is the field number shifted left three bits, joined with wire type 0
                // (varint): (1 << 3) | 0 = 8. Y uses 16 and Z uses 24.
                output.WriteRawTag(8);
                output.WriteInt32(X);
            }
            if (Y != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Y);
            }
            if (Z != 0)
            {
                output.WriteRawTag(24);
                output.WriteInt32(Z);
            }
        }

        public int CalculateSize()
        {
            int size = 0;
            if (X != 0)
            {
                // One tag byte plus the varint. A negative int32 takes 10 bytes, so X = -1 adds
                // 11.
                size += 1 + CodedOutputStream.ComputeInt32Size(X);
            }
            if (Y != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(Y);
            }
            if (Z != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(Z);
            }
            return size;
        }

        public void MergeFrom(CodedInputStream input)
        {
            X = 0;
            Y = 0;
            Z = 0;
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Unknown fields are skipped, so a message that carries extra fields still
                        // reads.
                        input.SkipLastField();
                        break;
                    case 8:
                        X = input.ReadInt32();
                        break;
                    case 16:
                        Y = input.ReadInt32();
                        break;
                    case 24:
                        Z = input.ReadInt32();
                        break;
                }
            }
        }
    }
}
