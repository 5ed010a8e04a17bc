namespace ETModel
{
    /// <summary>
    /// The opcode of a message class.
    /// </summary>
    public class MessageAttribute : BaseAttribute
    {
        public MessageAttribute(ushort opcode)
        {
            this.Opcode = opcode;
        }

        public ushort Opcode { get; }
    }
}
