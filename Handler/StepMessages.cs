namespace Tool.Handler
{
    /// <summary>
    /// 采集步骤的提示文字。
    /// </summary>
    internal static class StepMessages
    {
        /// <summary>
        /// Progress texts for the start and end of a crawl, and for the end of a sync.
        /// </summary>
        internal const string CrawlStarted = "开始采集网页...";
        internal const string CrawlDone = "网页采集完成";
        internal const string SyncDone = "网页同步完成";
    }
}
