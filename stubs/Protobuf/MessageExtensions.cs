// Stand-in for Google.Protobuf (see README.md): whole-buffer helpers over IMessage.
using System.IO;

namespace Google.Protobuf
{
    public static class MessageExtensions
    {
        public static byte[] ToByteArray(this IMessage message)
        {
            byte[] result = new byte[message.CalculateSize()];
            CodedOutputStream output = new CodedOutputStream(result);
            message.WriteTo(output);
            output.CheckNoSpaceLeft();
            return result;
        }

        public static void WriteTo(this IMessage message, Stream stream)
        {
            CodedOutputStream output = new CodedOutputStream(stream);
            message.WriteTo(output);
            output.Flush();
        }

        public static void MergeFrom(this IMessage message, byte[] data, int offset, int length)
        {
            CodedInputStream input = new CodedInputStream(data, offset, length);
            message.MergeFrom(input);
            input.CheckReadEndOfStreamTag();
        }

        public static void MergeFrom(this IMessage message, Stream stream)
        {
            CodedInputStream input = new CodedInputStream(stream);
            message.MergeFrom(input);
            input.CheckReadEndOfStreamTag();
        }
    }
}
