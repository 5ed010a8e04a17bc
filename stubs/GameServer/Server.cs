// Stand-in for the game server (see README.md): a TCP host on 127.0.0.1 that sends framed messages to its clients.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace GameServer
{
    /// <summary>
    /// A frame is the body's length and the opcode (two bytes each, little-endian), then the body.
    /// What the clients send is not read.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        /// <summary>
        /// Listens on the port (0: a free one) at once.
        /// </summary>
        public Server(int port)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.listener.Start();
            this.Accept();
        }

        public int Port
        {
            get { return ((IPEndPoint)this.listener.LocalEndpoint).Port; }
        }

        public int ClientCount
        {
            get
            {
                lock (this.clients)
                {
                    return this.clients.Count;
                }
            }
        }

        private async void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = await this.listener.AcceptTcpClientAsync();
                    lock (this.clients)
                    {
                        this.clients.Add(client);
                    }
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        /// <summary>
        /// Sends the frame to every client; a client that is gone is dropped.
        /// </summary>
        public void Send(ushort opcode, byte[] body)
        {
            byte[] frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteUInt16LittleEndian(frame, checked((ushort)body.Length));
            BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(2), opcode);
            body.CopyTo(frame, 4);
            lock (this.clients)
            {
                foreach (TcpClient client in this.clients.ToArray())
                {
                    try
                    {
                        client.GetStream().Write(frame, 0, frame.Length);
                    }
                    catch (Exception)
                    {
                        client.Dispose();
                        this.clients.Remove(client);
                    }
                }
            }
        }

        public void Dispose()
        {
            this.listener.Stop();
            lock (this.clients)
            {
                foreach (TcpClient client in this.clients)
                {
                    client.Dispose();
                }
                this.clients.Clear();
            }
        }

        /// <summary>
        /// Listens on the port given (10002 if none); each line "opcode hex-body" typed in is sent to
        /// every client. An empty line or the end of input quits.
        /// </summary>
        public static void Main(string[] args)
        {
            using (Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 10002))
            {
                Console.WriteLine($"game server on 127.0.0.1:{server.Port}; type \"opcode hex-body\" lines to send");
                string line;
                while (!string.IsNullOrWhiteSpace(line = Console.ReadLine()))
                {
                    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    server.Send(ushort.Parse(parts[0], CultureInfo.InvariantCulture), Convert.FromHexString(parts.Length > 1 ? parts[1] : ""));
                    Console.WriteLine($"sent opcode {parts[0]} to {server.ClientCount} client(s)");
                }
            }
        }
    }
}
