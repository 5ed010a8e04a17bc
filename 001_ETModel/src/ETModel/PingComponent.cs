namespace ETModel
{
    public class PingComponent : Component
    {
        /// <summary>
        /// The last round trip to the server in ms, set by the hot-update code.
        /// </summary>
        public static float Ping;
    }
}
