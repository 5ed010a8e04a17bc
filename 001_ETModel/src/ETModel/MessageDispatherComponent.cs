using System;

namespace ETModel
{
    /// <summary>
    /// The handlers of each opcode, in the order registered.
    /// </summary>
    public class MessageDispatherComponent : Component
    {
        private readonly UnOrderMultiMap<ushort, IMHandler> handlers = new UnOrderMultiMap<ushort, IMHandler>();

        public void RegisterHandler(ushort opcode, IMHandler handler)
        {
            this.handlers.Add(opcode, handler);
        }

        /// <summary>
        /// Each handler gets the body read into its own message type. An opcode without handlers
        /// is logged; a body that does not read, or a handler that throws, is logged and the
        /// other handlers still run.
        /// </summary>
        public void Handle(Session session, ushort opcode, byte[] body)
        {
            if (!this.handlers.ContainsKey(opcode))
            {
                Log.Error($"no handler for message {opcode}");
                return;
            }
            foreach (IMHandler handler in this.handlers[opcode])
            {
                try
                {
                    handler.Handle(session, session.Network.MessagePacker.DeserializeFrom(handler.GetMessageType(), body, 0, body.Length));
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }
    }
}
