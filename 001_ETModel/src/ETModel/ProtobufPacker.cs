using System;

namespace ETModel
{
    /// <summary>
    /// The message bodies of a NetworkComponent's sessions are protobuf.
    /// </summary>
    public class ProtobufPacker
    {
        public object DeserializeFrom(Type type, byte[] bytes, int index, int count)
        {
            return ProtobufHelper.FromBytes(type, bytes, index, count);
        }
    }
}
