using System;

namespace ETModel
{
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
        AllServer                   =  1 | 1 << 1 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 6 | 1 << 26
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
