namespace Tool.Common
{
    /// <summary>
    /// 配置节名、首页文件名、目录前缀、代理模板、内容类型和各类资源的名称。
    /// </summary>
    internal static class ResourceStrings
    {
        internal const string DecodedText01 = "appSettings";
        internal const string DecodedText05 = "index.html";
        internal const string DecodedText06 = "news";
        internal const string DecodedText07 = "obj";
        internal const string DecodedText08 = "site";
        // 三段，以 | 分隔
        internal const string DecodedText09 = "/proxy/|?url=|";
        internal const string DecodedText10 = "text/html";
        /// <summary>
        /// Names of the resource kinds, from page through link files. Only the Flash entry is not
        /// in Chinese.
        /// </summary>
        internal const string DecodedText12 = "网页";
        internal const string DecodedText13 = "样式";
        internal const string DecodedText14 = "脚本";
        internal const string DecodedText15 = "图片";
        internal const string DecodedText16 = "字体";
        internal const string DecodedText17 = "Flash";
        internal const string DecodedText18 = "其它文件";
        internal const string DecodedText19 = "链接文件";
    }
}
