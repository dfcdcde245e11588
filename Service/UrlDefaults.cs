namespace Tool.Service
{
    /// <summary>
    /// 代理地址缺少协议时补上的前缀。
    /// </summary>
    internal static class UrlDefaults
    {
        /// <summary>
        /// Lowercase and with both slashes, so the joined address parses as an absolute URI.
        /// </summary>
        internal const string HttpScheme = "http://";
    }
}
