namespace ETModel
{
    /// <summary>
    /// The latest round-trip time to the server in milliseconds. Ping is static, so every
    /// PingComponent shares it; the hot-update code writes it, XXScreenHint shows it.
    /// </summary>
    public class PingComponent : Component
    {
        public static float Ping;
    }
}
