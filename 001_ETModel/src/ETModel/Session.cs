using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;

namespace ETModel
{
    /// <summary>
    /// A TCP connection to a server. Each message arrives as a frame: the body's length and the
    /// opcode (two bytes each, little-endian), then the protobuf body. When the connection fails
    /// or the server closes it, the session disposes itself.
    /// </summary>
    public sealed class Session : Component
    {
        private readonly TcpClient client = new TcpClient();
        private readonly IPEndPoint remoteAddress;

        public Session(NetworkComponent network, IPEndPoint remoteAddress)
        {
            this.Parent = network;
            this.remoteAddress = remoteAddress;
            this.Receive();
        }

        public NetworkComponent Network
        {
            get { return (NetworkComponent)this.Parent; }
        }

        /// <summary>
        /// Reads on a pool thread and hands each message, and the end of the connection, to the
        /// main thread.
        /// </summary>
        private async void Receive()
        {
            try
            {
                await this.client.ConnectAsync(this.remoteAddress).ConfigureAwait(false);
                NetworkStream stream = this.client.GetStream();
                byte[] head = new byte[4];
                while (true)
                {
                    await stream.ReadExactlyAsync(head, 0, head.Length).ConfigureAwait(false);
                    ushort opcode = BinaryPrimitives.ReadUInt16LittleEndian(head.AsSpan(2));
                    byte[] body = new byte[BinaryPrimitives.ReadUInt16LittleEndian(head)];
                    await stream.ReadExactlyAsync(body, 0, body.Length).ConfigureAwait(false);
                    OneThreadSynchronizationContext.Instance.Post(_ => this.Run(opcode, body), null);
                }
            }
            catch (Exception e)
            {
                OneThreadSynchronizationContext.Instance.Post(_ =>
                {
                    if (!this.IsDisposed)
                    {
                        Log.Debug($"session to {this.remoteAddress} closed: {e.Message}");
                        this.Dispose();
                    }
                }, null);
            }
        }

        private void Run(ushort opcode, byte[] body)
        {
            if (this.IsDisposed)
            {
                return;
            }
            Game.Scene.GetComponent<MessageDispatherComponent>().Handle(this, opcode, body);
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.client.Dispose();
            this.Network.Remove(this);
        }
    }
}
