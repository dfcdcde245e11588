namespace Tool.Service
{
    /// <summary>
    /// 请求头的默认值。
    /// </summary>
    internal static class HeaderDefaults
    {
        // Accept
        internal const string HtmlAccept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
    }
}
