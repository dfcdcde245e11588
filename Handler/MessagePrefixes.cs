namespace Tool.Handler
{
    /// <summary>
    /// 生成保存路径和下载时的提示文字。
    /// </summary>
    internal static class MessagePrefixes
    {
        internal const string Downloading = "正在下载";
        internal const string SavingPagePaths = "正在保存网页路径...";
        internal const string SavingStyleSheetPaths = "正在保存样式表路径...";
        internal const string SavingScriptPaths = "正在保存脚本路径...";
        internal const string SavingPicturePaths = "正在保存图片路径...";
        internal const string SavingBackgroundPicturePaths = "正在保存背景图片路径...";
        internal const string SavingFontPaths = "正在保存字体路径...";
        internal const string SavingFlashPaths = "正在保存Flash路径...";
        internal const string SavingFilePaths = "正在保存文件路径...";
        internal const string CollectingPageResources = "正在收集网页资源...";
        /// <summary>
        /// This text has no ellipsis because GeneratePathName appends the type name, file-name word
        /// and batch range to it.
        /// </summary>
        internal const string Generating = "正在生成";
    }
}
