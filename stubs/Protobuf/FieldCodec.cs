// Stand-in for Google.Protobuf (see README.md): how one repeated field's values are tagged, written, measured and read.
using System;

namespace Google.Protobuf
{
    public static class FieldCodec
    {
        /// <summary>
        /// Int32 values; a length-delimited tag (wire type 2) means the packed form.
        /// </summary>
        public static FieldCodec<int> ForInt32(uint tag)
        {
            return new FieldCodec<int>(
                (output, value) => output.WriteInt32(value),
                CodedOutputStream.ComputeInt32Size,
                input => input.ReadInt32(),
                tag,
                true);
        }

        /// <summary>
        /// Nested messages, each under its own tag; instances come from the parser's factory.
        /// </summary>
        public static FieldCodec<T> ForMessage<T>(uint tag, MessageParser<T> parser) where T : IMessage
        {
            return new FieldCodec<T>(
                (output, value) => output.WriteMessage(value),
                value => CodedOutputStream.ComputeMessageSize(value),
                input =>
                {
                    T message = parser.CreateTemplate();
                    input.ReadMessage(message);
                    return message;
                },
                tag,
                false);
        }
    }

    public sealed class FieldCodec<T>
    {
        internal FieldCodec(Action<CodedOutputStream, T> valueWriter, Func<T, int> valueSizeCalculator, Func<CodedInputStream, T> valueReader, uint tag, bool packable)
        {
            this.ValueWriter = valueWriter;
            this.ValueSizeCalculator = valueSizeCalculator;
            this.ValueReader = valueReader;
            this.Tag = tag;
            this.Packable = packable;
        }

        public uint Tag { get; private set; }

        internal Action<CodedOutputStream, T> ValueWriter { get; private set; }

        internal Func<T, int> ValueSizeCalculator { get; private set; }

        internal Func<CodedInputStream, T> ValueReader { get; private set; }

        /// <summary>
        /// Scalars may travel packed; messages never do.
        /// </summary>
        internal bool Packable { get; private set; }

        /// <summary>
        /// Written packed: a packable type under a length-delimited tag.
        /// </summary>
        internal bool IsPacked
        {
            get
            {
                return this.Packable && WireFormat.GetTagWireType(this.Tag) == WireFormat.LengthDelimited;
            }
        }
    }
}
