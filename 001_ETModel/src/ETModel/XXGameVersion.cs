/*
 * Holds the client version string and the server address as static values; GameVersion and
 * IpAddress can be changed at runtime.
 */
namespace ETModel
{
    /// <summary>
    /// 游戏版本
    /// </summary>
    public class XXGameVersion
    {
        public const string GV_NAME = "GameVersion";
        public static string GameVersion = "Beta1.0.2";
        public static string IpAddress = string.Empty;
    }
}
