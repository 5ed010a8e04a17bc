using System.Net;

namespace ETModel
{
    public static class NetworkHelper
    {
        /// <summary>
        /// ip must be a numeric address; a host name throws FormatException.
        /// </summary>
        public static IPEndPoint ToIPEndPoint(GateIP host)
        {
            return new IPEndPoint(IPAddress.Parse(host.ip), host.port);
        }
    }
}
