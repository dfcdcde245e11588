namespace Tool.Common
{
    /// <summary>
    /// 官网地址（只指向本机）、试用版提示和数据库文件名。
    /// </summary>
    internal static class Qk
    {
        /// <summary>
        /// A property, so the configuration lookup runs again on every read.
        /// </summary>
        internal static string Tn => WebResourceHelper.GetConfigValue("ServerUrl");
        internal const string He = "批量下载时最多处理前 2 个网址";
        internal const string Ar = "批量整站下载时最多处理前 2 个网站";
        // 接在临时目录之后
        internal const string Df = "Du.db";
        // 注册码库，相对 AppSettings.DataFolder
        internal const string Fx = "Setting/KaMi.db";
        // 按类型查询时的字段名
        internal const string Ne = "TypeEnum";
    }
}
