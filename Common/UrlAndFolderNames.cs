namespace Tool.Common
{
    /// <summary>
    /// 协议前缀、临时目录、目录前缀和结果提示。
    /// </summary>
    internal static class UrlAndFolderNames
    {
        // 长度 8
        internal const string HttpsPrefix = "https://";
        // 长度 7
        internal const string HttpPrefix = "http://";
        internal const string News58DirName = "news58";
        internal const string QqHaoDirName = "qqhao";
        /// <summary>
        /// These end with '/' so they can be concatenated directly. WebsiteFolder has none, unlike
        /// ToolTexts.WebsiteFolder.
        /// </summary>
        internal const string PageFolder = "page/";
        internal const string StyleFolder = "css/";
        internal const string ScriptFolder = "js/";
        internal const string ImageFolder = "img/";
        internal const string FontFolder = "font/";
        internal const string FlashFolder = "flash/";
        internal const string FileFolder = "file/";
        internal const string LinkFolder = "link/";
        internal const string WebsiteFolder = "Website";
        internal const string DownloadFailedText = "下载失败，请检查网址能否在浏览器中正常打开";
    }
}
