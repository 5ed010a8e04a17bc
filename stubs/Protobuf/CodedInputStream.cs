// Stand-in for Google.Protobuf (see README.md): reads the protobuf wire format from a byte range.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Google.Protobuf
{
    /// <summary>
    /// Google.Protobuf reports malformed, truncated or too deeply nested input with
    /// InvalidProtocolBufferException, which is an IOException. This stub throws
    /// System.IO.InvalidDataException instead, and that type is not an IOException, so a catch for
    /// the library's exception or for IOException lets these errors through. It also reads only
    /// from a byte array and has no stream source.
    /// </summary>
    public sealed class CodedInputStream
    {
        private const int RecursionLimit = 100;

        private readonly byte[] buffer;
        private int position;
        // End of the current message: the end of the input, or of the nested message being read.
        private int limit;
        private uint lastTag;
        private int recursionDepth;

        public CodedInputStream(byte[] buffer, int offset, int length)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (offset < 0 || length < 0 || offset > buffer.Length - length)
            {
                throw new ArgumentOutOfRangeException("offset", "The range lies outside the buffer.");
            }
            this.buffer = buffer;
            this.position = offset;
            this.limit = offset + length;
        }

        internal uint LastTag
        {
            get
            {
                return this.lastTag;
            }
        }

        internal bool IsAtLimit
        {
            get
            {
                return this.position >= this.limit;
            }
        }

        /// <summary>
        /// The next field's tag, or 0 at the end of the input or of the nested message being read.
        /// </summary>
        public uint ReadTag()
        {
            if (this.position >= this.limit)
            {
                this.lastTag = 0;
                return 0;
            }
            uint tag = (uint)this.ReadRawVarint64();
            if (WireFormat.GetTagFieldNumber(tag) == 0)
            {
                throw new InvalidDataException("Protocol message contained an invalid tag (zero).");
            }
            this.lastTag = tag;
            return tag;
        }

        /// <summary>
        /// Skips the value of the field whose tag ReadTag returned last.
        /// </summary>
        public void SkipLastField()
        {
            if (this.lastTag == 0)
            {
                throw new InvalidOperationException("SkipLastField cannot be called at the end of a stream.");
            }
            switch (WireFormat.GetTagWireType(this.lastTag))
            {
                case WireFormat.Varint:
                    this.ReadRawVarint64();
                    break;
                case WireFormat.Fixed64:
                    this.SkipRawBytes(8);
                    break;
                case WireFormat.LengthDelimited:
                    this.SkipRawBytes(this.ReadLength());
                    break;
                case WireFormat.StartGroup:
                    this.SkipGroup(this.lastTag);
                    break;
                case WireFormat.EndGroup:
                    throw new InvalidDataException("Protocol message had an end-group tag that did not match a start-group tag.");
                case WireFormat.Fixed32:
                    this.SkipRawBytes(4);
                    break;
                default:
                    throw new InvalidDataException("Protocol message contained a tag with an invalid wire type.");
            }
        }

        public int ReadInt32()
        {
            // A negative int32 is written sign-extended to ten bytes; the low 32 bits are the value.
            return (int)this.ReadRawVarint64();
        }

        public float ReadFloat()
        {
            this.CheckAvailable(4);
            float value = BinaryPrimitives.ReadSingleLittleEndian(new ReadOnlySpan<byte>(this.buffer, this.position, 4));
            this.position += 4;
            return value;
        }

        public string ReadString()
        {
            int length = this.ReadLength();
            if (length == 0)
            {
                return "";
            }
            this.CheckAvailable(length);
            string value = Encoding.UTF8.GetString(this.buffer, this.position, length);
            this.position += length;
            return value;
        }

        /// <summary>
        /// Reads a length-delimited nested message into the given instance.
        /// </summary>
        public void ReadMessage(IMessage builder)
        {
            int length = this.ReadLength();
            if (this.recursionDepth >= RecursionLimit)
            {
                throw new InvalidDataException("Protocol message had too many levels of nesting.");
            }
            int oldLimit = this.PushLimit(length);
            ++this.recursionDepth;
            builder.MergeFrom(this);
            --this.recursionDepth;
            this.CheckReadEndOfStreamTag();
            this.PopLimit(oldLimit);
        }

        internal int ReadLength()
        {
            ulong value = this.ReadRawVarint64();
            if (value > int.MaxValue)
            {
                throw new InvalidDataException("Protocol message contained a negative or too large length.");
            }
            return (int)value;
        }

        /// <summary>
        /// Narrows the readable range to the next length bytes; returns the old limit for PopLimit.
        /// </summary>
        internal int PushLimit(int length)
        {
            this.CheckAvailable(length);
            int oldLimit = this.limit;
            this.limit = this.position + length;
            return oldLimit;
        }

        internal void PopLimit(int oldLimit)
        {
            this.limit = oldLimit;
        }

        /// <summary>
        /// Reads the next tag only if it equals the given one (used to gather repeated entries).
        /// </summary>
        internal bool MaybeConsumeTag(uint tag)
        {
            if (this.position >= this.limit)
            {
                return false;
            }
            int saved = this.position;
            uint next = (uint)this.ReadRawVarint64();
            if (next == tag)
            {
                this.lastTag = tag;
                return true;
            }
            this.position = saved;
            return false;
        }

        /// <summary>
        /// A message must end exactly at its limit.
        /// </summary>
        internal void CheckReadEndOfStreamTag()
        {
            if (this.position != this.limit)
            {
                throw new InvalidDataException("Protocol message ended before the end of its data.");
            }
        }

        private ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                this.CheckAvailable(1);
                byte b = this.buffer[this.position++];
                result |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }
            throw new InvalidDataException("Protocol message contained a malformed varint.");
        }

        private void SkipRawBytes(int count)
        {
            this.CheckAvailable(count);
            this.position += count;
        }

        private void SkipGroup(uint startTag)
        {
            if (this.recursionDepth >= RecursionLimit)
            {
                throw new InvalidDataException("Protocol message had too many levels of nesting.");
            }
            ++this.recursionDepth;
            while (true)
            {
                uint tag = this.ReadTag();
                if (tag == 0)
                {
                    throw new InvalidDataException("Protocol message ended in the middle of a group.");
                }
                if (WireFormat.GetTagWireType(tag) == WireFormat.EndGroup)
                {
                    if (WireFormat.GetTagFieldNumber(tag) != WireFormat.GetTagFieldNumber(startTag))
                    {
                        throw new InvalidDataException("Protocol message had an end-group tag that did not match a start-group tag.");
                    }
                    break;
                }
                this.SkipLastField();
            }
            --this.recursionDepth;
        }

        private void CheckAvailable(int count)
        {
            if (count > this.limit - this.position)
            {
                throw new InvalidDataException("Protocol message ended in the middle of a field (truncated input).");
            }
        }
    }
}
