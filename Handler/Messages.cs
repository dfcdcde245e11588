namespace Tool.Handler
{
    /// <summary>
    /// 网页采集的提示文字和内容类型标记。
    /// </summary>
    internal static class Messages
    {
        internal const string StartMessage = "开始采集网页...";
        internal const string EmptyMessage = "没有需要下载的网页";
        /// <summary>
        /// The trailing space keeps the prefix apart from the text appended after it.
        /// </summary>
        internal const string ProcessedPrefix = "正在处理网页 ";
        /// <summary>
        /// The trailing space keeps the prefix apart from the text appended after it.
        /// </summary>
        internal const string DownloadPrefix = "正在下载网页 ";
        internal const string DoneMessage = "本层网页采集完成";
        internal const string ParsingMessage = "正在解析网页链接...";
        internal const string CollectingMessage = "正在收集网页链接...";
        // 与 AppConstants.HtmlContentType 相同
        internal const string HtmlLabel = "text/html";
        // 非网页内容
        internal const string OtherLabel = "other";
    }
}
