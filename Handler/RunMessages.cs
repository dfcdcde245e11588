namespace Tool.Handler
{
    /// <summary>
    /// 翻译和任务完成的提示文字。
    /// </summary>
    internal static class RunMessages
    {
        /// <summary>
        /// {1} comes before {0} in the text, so callers pass the total first and the current number
        /// second.
        /// </summary>
        internal const string TranslatingFile = "正在翻译第 {1}/{0} 个文件：{2}";
        /// <summary>
        /// {3} is shown before the file name {2}, so the argument order differs from the display
        /// order.
        /// </summary>
        internal const string TranslatingFileStep = "正在翻译第 {1}/{0} 个文件 {3}：{2}";
        internal const string TranslateFailed = "翻译失败";
        internal const string WriteTranslationFailed = "写入翻译结果失败";
        internal const string RetryTranslation = "重试翻译 ";
        // 译文放回 TextProcessor.Tokenize 留下的 span 之间（同 StringResources.DecodedText009/010），
        // 标签的占位符才能还原
        internal const string SpanStart = "<span>";
        internal const string SpanEnd = "</span>";
        internal const string NoticeTitle = "提示";
        internal const string DownloadFinished = "下载任务已完成";
    }
}
