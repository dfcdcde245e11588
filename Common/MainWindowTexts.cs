namespace Tool.Common
{
    /// <summary>
    /// 主窗口、清理窗口和导入网址的文字及文件名。
    /// </summary>
    internal static class MainWindowTexts
    {
        internal const string TipTitle = "提示";
        internal const string MinimizedToTrayText = "程序已最小化到托盘，双击图标可恢复窗口";
        internal const string ConfirmExitTitle = "确认退出";
        internal const string ExitWhileDownloadingText = "正在下载，确定要退出吗？";
        internal const string SwitchWhileDownloadingText = "正在下载，请先停止后再切换";
        internal const string LogsWord = "日志";
        internal const string CacheWord = "缓存";
        internal const string SettingsWord = "设置";
        internal const string WebsitesWord = "网站";
        internal const string CleanFailedText = "清理失败，请关闭正在使用这些文件的程序后重试";
        // 相对 AppSettings.DataFolder
        internal const string ErrorUrlsFile = "Logs/ErrorUrls.txt";
        internal const string BadUrlsSavedText = "部分网址格式不正确，已写入文本文件";
        internal const string ErrorUrlsWriteFailedText = "错误网址文件写入失败";
        // 翻译记录库，相对 AppSettings.DataFolder
        internal const string TranslationDbFile = "Setting/Tsl.db";
    }
}
