using System;
using Google.Protobuf;

namespace ETModel
{
    /// <summary>
    /// Converts protobuf messages (Google.Protobuf.IMessage) to and from bytes.
    /// </summary>
    public static class ProtobufHelper
    {
        /// <summary>
        /// Takes a message of the type from MessagePool and fills it from bytes[index, index +
        /// count); zero bytes give a message with every field at its default.
        /// </summary>
        public static object FromBytes(Type type, byte[] bytes, int index, int count)
        {
            object message = MessagePool.Instance.Fetch(type);
            ((IMessage)message).MergeFrom(new CodedInputStream(bytes, index, count));
            return message;
        }

        public static byte[] ToBytes(object message)
        {
            IMessage protoMessage = (IMessage)message;
            byte[] bytes = new byte[protoMessage.CalculateSize()];
            CodedOutputStream output = new CodedOutputStream(bytes);
            protoMessage.WriteTo(output);
            return bytes;
        }
    }
}
