// Stand-in for Google.Protobuf (see README.md): the plain message interface the generated map classes implement.
namespace Google.Protobuf
{
    /// <summary>
    /// A message that reads itself from, writes itself to and measures itself for the protobuf wire format.
    /// </summary>
    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();
    }
}
