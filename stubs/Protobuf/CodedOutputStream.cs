// Stand-in for Google.Protobuf (see README.md): writes the protobuf wire format into a byte array.
using System;
using System.Buffers.Binary;
using System.Text;

namespace Google.Protobuf
{
    /// <summary>
    /// Google.Protobuf throws CodedOutputStream.OutOfSpaceException, an IOException, when the flat
    /// array is full. This stub throws InvalidOperationException instead, so a catch for either of
    /// the library's types misses it.
    /// </summary>
    public sealed class CodedOutputStream
    {
        private readonly byte[] buffer;
        private readonly int limit;
        private int position;

        /// <summary>
        /// Writes into the array; writing past its end throws.
        /// </summary>
        public CodedOutputStream(byte[] flatArray)
        {
            if (flatArray == null)
            {
                throw new ArgumentNullException("flatArray");
            }
            this.buffer = flatArray;
            this.limit = flatArray.Length;
        }

        public void WriteRawTag(byte b1)
        {
            this.WriteRawByte(b1);
        }

        public void WriteInt32(int value)
        {
            if (value >= 0)
            {
                this.WriteRawVarint64((uint)value);
            }
            else
            {
                // Negative values are sign-extended to 64 bits: always ten bytes.
                this.WriteRawVarint64((ulong)(long)value);
            }
        }

        public void WriteFloat(float value)
        {
            Span<byte> bytes = stackalloc byte[4];
            BinaryPrimitives.WriteSingleLittleEndian(bytes, value);
            for (int i = 0; i < 4; ++i)
            {
                this.WriteRawByte(bytes[i]);
            }
        }

        public void WriteString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            this.WriteLength(bytes.Length);
            for (int i = 0; i < bytes.Length; ++i)
            {
                this.WriteRawByte(bytes[i]);
            }
        }

        /// <summary>
        /// Writes the message's size, then the message itself.
        /// </summary>
        public void WriteMessage(IMessage value)
        {
            this.WriteLength(value.CalculateSize());
            value.WriteTo(this);
        }

        public static int ComputeInt32Size(int value)
        {
            if (value >= 0)
            {
                return ComputeRawVarint64Size((uint)value);
            }
            return 10;
        }

        public static int ComputeStringSize(string value)
        {
            int byteCount = Encoding.UTF8.GetByteCount(value);
            return ComputeLengthSize(byteCount) + byteCount;
        }

        public static int ComputeMessageSize(IMessage value)
        {
            int size = value.CalculateSize();
            return ComputeLengthSize(size) + size;
        }

        internal static int ComputeLengthSize(int length)
        {
            return ComputeRawVarint64Size((uint)length);
        }

        internal static int ComputeTagSize(uint tag)
        {
            return ComputeRawVarint64Size(tag);
        }

        internal static int ComputeRawVarint64Size(ulong value)
        {
            int size = 1;
            while (value >= 0x80)
            {
                value >>= 7;
                ++size;
            }
            return size;
        }

        internal void WriteTag(uint tag)
        {
            this.WriteRawVarint64(tag);
        }

        internal void WriteLength(int length)
        {
            this.WriteRawVarint64((uint)length);
        }

        private void WriteRawVarint64(ulong value)
        {
            while (value >= 0x80)
            {
                this.WriteRawByte((byte)(value | 0x80));
                value >>= 7;
            }
            this.WriteRawByte((byte)value);
        }

        private void WriteRawByte(byte value)
        {
            if (this.position == this.limit)
            {
                throw new InvalidOperationException("CodedOutputStream was writing to a flat byte array and ran out of space.");
            }
            this.buffer[this.position++] = value;
        }
    }
}
