// Stand-in for Google.Protobuf (see README.md): a parser that makes messages from a factory and fills them.
using System;

namespace Google.Protobuf
{
    public class MessageParser<T> where T : IMessage
    {
        private readonly Func<T> factory;

        public MessageParser(Func<T> factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            this.factory = factory;
        }

        /// <summary>
        /// A fresh (or pooled, as the factory decides) instance to read into.
        /// </summary>
        internal T CreateTemplate()
        {
            return this.factory();
        }

    }
}
