/*
 * Static text shown to the player during version checks, resource updates and config loading,
 * along with the prompt button labels.
 */
namespace ETModel
{
    /// <summary>
    /// 加载提示文本
    /// </summary>
    public static class XXLoadingText
    {
        public static string VersionNew = "发现新版本客户端，需要更新客户端";
        public static string VersionError = "版本错误，不存在版本信息：";
        public static string VersionTips = "发现新版本，立即更新";
        public static string ResourcesSize = "资源大小：";
        public static string WifiSuggest = "请在WIFI环境下下载哦!";

        public static string Cancel = "取消";
        public static string OK = "确定";

        public static string CheckResources = "资源更新检查...";
        public static string LoadResources = "正在更新资源中...";
        public static string LoadConfig = "正在加载配置...";
        /// <summary>
        /// Holds a {0} placeholder that string.Format fills with the name of the config being
        /// loaded.
        /// </summary>
        public static string LoadingConfig = "正在加载{0}...";
        public static string LoadComplete = "配置加载完成";

        public static string MagTitle = "提示";
        public static string LoadingFail = "更新异常，请检查网络后重新更新";
        public static string LoadingContinue = "点击屏幕任意位置继续";
    }
}
