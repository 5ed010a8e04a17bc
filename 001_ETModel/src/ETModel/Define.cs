using System;

namespace ETModel
{
    /// <summary>
    /// Build switches of the client. IsLocal: a local (desktop) run, with no frame cap and no
    /// gyroscope. IsHotUpdate: fetch the version list, notice and bundles from the patch server.
    /// IsCacheModel: pool unit models and effects in CacheComponent instead of destroying them.
    /// </summary>
    public static class Define
    {
        public static bool IsLocal = true;
        public static bool IsHotUpdate = false;
        public static bool IsCacheModel = false;
    }

    /// <summary>
    /// Flags: roles combine with | and are tested per bit.
    /// </summary>
    [Flags]
    public enum AppType
    {
        None                        = 0,

        Manager                     = 1,

        Realm                       = 1 << 1,

        Gate                        = 1 << 2,

        Http                        = 1 << 3,

        DB                          = 1 << 4,

        Location                    = 1 << 5,

        Map                         = 1 << 6,       // 动态创建的

        //动态创建的
        BenchmarkWebsocketServer    = 1 << 26,
        BenchmarkWebsocketClient    = 1 << 27,
        Robot                       = 1 << 28,
        Benchmark                   = 1 << 29,

        //客户端
        ClientH   = 1 << 30,
        /// <summary>
        /// 1 &lt;&lt; 31 is int.MinValue, so ClientM is negative.
        /// </summary>
        ClientM   = 1 << 31,

        /// <summary>
        /// Manager through Map plus BenchmarkWebsocketServer: 127 + 67108864 = 67108991. Clients,
        /// Robot and Benchmark are not included.
        /// </summary>
        AllServer                   =  Manager | Realm | Gate | Http | DB | Location | Map | BenchmarkWebsocketServer
    }

    public delegate void CallBack();

    public enum ChannelType
    {
        Connect,
        Accept
    }

    public enum DLLType
    {
        Model,
        Hotfix,
        Editor
    }
}
