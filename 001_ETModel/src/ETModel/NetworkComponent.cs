using System.Collections.Generic;
using System.Net;

namespace ETModel
{
    /// <summary>
    /// Opens sessions and owns them: disposing it disposes every session still open.
    /// </summary>
    public class NetworkComponent : Component
    {
        private readonly List<Session> sessions = new List<Session>();

        public ProtobufPacker MessagePacker { get; protected set; }

        /// <summary>
        /// A session that connects to the address in the background; the messages it receives go
        /// to MessageDispatherComponent on the main thread.
        /// </summary>
        public Session Create(IPEndPoint ipEndPoint)
        {
            Session session = new Session(this, ipEndPoint);
            this.sessions.Add(session);
            return session;
        }

        public void Remove(Session session)
        {
            this.sessions.Remove(session);
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (Session session in this.sessions.ToArray())
            {
                session.Dispose();
            }
        }
    }
}
