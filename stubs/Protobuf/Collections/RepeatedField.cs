// Stand-in for Google.Protobuf (see README.md): the list type of repeated fields, with its wire reading and writing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Google.Protobuf.Collections
{
    /// <summary>
    /// Google.Protobuf's RepeatedField is an IList&lt;T&gt; with insert, remove, range add, deep
    /// cloning and an element-by-element Equals. This stub can only enumerate, index, add and
    /// clear, and it compares by reference.
    /// </summary>
    public sealed class RepeatedField<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public T this[int index]
        {
            get
            {
                return this.items[index];
            }
            set
            {
                this.items[index] = CheckNotNull(value);
            }
        }

        public void Add(T item)
        {
            this.items.Add(CheckNotNull(item));
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Called after ReadTag returned one of this field's tags: reads a packed block (length-delimited tag,
        /// packable type) or one value, then every directly following value under the same tag.
        /// </summary>
        public void AddEntriesFrom(CodedInputStream input, FieldCodec<T> codec)
        {
            uint tag = input.LastTag;
            Func<CodedInputStream, T> reader = codec.ValueReader;
            if (codec.Packable && WireFormat.GetTagWireType(tag) == WireFormat.LengthDelimited)
            {
                int length = input.ReadLength();
                int oldLimit = input.PushLimit(length);
                while (!input.IsAtLimit)
                {
                    this.Add(reader(input));
                }
                input.PopLimit(oldLimit);
            }
            else
            {
                do
                {
                    this.Add(reader(input));
                }
                while (input.MaybeConsumeTag(tag));
            }
        }

        /// <summary>
        /// Nothing for an empty list; else one packed block, or each value under its own tag.
        /// </summary>
        public void WriteTo(CodedOutputStream output, FieldCodec<T> codec)
        {
            if (this.items.Count == 0)
            {
                return;
            }
            Action<CodedOutputStream, T> writer = codec.ValueWriter;
            if (codec.IsPacked)
            {
                output.WriteTag(codec.Tag);
                output.WriteLength(this.CalculatePackedDataSize(codec));
                for (int i = 0; i < this.items.Count; ++i)
                {
                    writer(output, this.items[i]);
                }
            }
            else
            {
                for (int i = 0; i < this.items.Count; ++i)
                {
                    output.WriteTag(codec.Tag);
                    writer(output, this.items[i]);
                }
            }
        }

        public int CalculateSize(FieldCodec<T> codec)
        {
            if (this.items.Count == 0)
            {
                return 0;
            }
            int tagSize = CodedOutputStream.ComputeTagSize(codec.Tag);
            if (codec.IsPacked)
            {
                int dataSize = this.CalculatePackedDataSize(codec);
                return tagSize + CodedOutputStream.ComputeLengthSize(dataSize) + dataSize;
            }
            int size = this.items.Count * tagSize;
            for (int i = 0; i < this.items.Count; ++i)
            {
                size += codec.ValueSizeCalculator(this.items[i]);
            }
            return size;
        }

        private int CalculatePackedDataSize(FieldCodec<T> codec)
        {
            int size = 0;
            for (int i = 0; i < this.items.Count; ++i)
            {
                size += codec.ValueSizeCalculator(this.items[i]);
            }
            return size;
        }

        private static T CheckNotNull(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            return item;
        }
    }
}
