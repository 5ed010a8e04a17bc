using System;

namespace ETModel
{
    /// <summary>
    /// A handler of the hot-update code: messages read as type go to its action.
    /// </summary>
    public class MessageProxy : IMHandler
    {
        private readonly Type type;
        private readonly Action<Session, object> action;

        public MessageProxy(Type type, Action<Session, object> action)
        {
            this.type = type;
            this.action = action;
        }

        public void Handle(Session session, object message)
        {
            this.action(session, message);
        }

        public Type GetMessageType()
        {
            return this.type;
        }
    }
}
