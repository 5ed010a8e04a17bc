namespace ETModel
{
    /// <summary>
    /// A message with its opcode.
    /// </summary>
    public struct MessageInfo
    {
        public MessageInfo(ushort opcode, object message)
        {
            this.Opcode = opcode;
            this.Message = message;
        }

        public ushort Opcode { get; }

        public object Message { get; }
    }
}
