namespace Tool.Service
{
    /// <summary>
    /// 下载超时的日志前缀。
    /// </summary>
    internal static class LogSettings
    {
        /// <summary>
        /// Ends with a space so the text appended after it stays separated.
        /// </summary>
        internal const string TimeoutRetryFailed = "请求超时，重试后仍失败 ";
    }
}
