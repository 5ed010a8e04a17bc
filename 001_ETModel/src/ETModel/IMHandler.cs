using System;

namespace ETModel
{
    public interface IMHandler
    {
        void Handle(Session session, object message);

        /// <summary>
        /// The class the message body is read into.
        /// </summary>
        Type GetMessageType();
    }
}
