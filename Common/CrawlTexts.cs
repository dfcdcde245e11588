namespace Tool.Common
{
    /// <summary>
    /// 转义的协议前缀、识别链接的默认关键字、目录前缀、清理用的正则和程序标题。
    /// </summary>
    internal static class CrawlTexts
    {
        // 长度 4
        internal const string EscapedSlashes = @"\/\/";
        // 长度 9
        internal const string EscapedHttpPrefix = @"http:\/\/";
        // 长度 10
        internal const string EscapedHttpsPrefix = @"https:\/\/";
        internal const string DoubleSlash = "//";
        internal const string LinkKeywords = "href|url|link";
        internal const string ScriptKeywords = "src|script";
        internal const string StyleKeywords = "href|css|style";
        internal const string ImageKeywords = "src|img|image|pic";
        internal const string FileKeywords = "href|file|download";
        // 词语的边界字符
        internal const string WordBoundaryChars = " \t\r\n\"'()<>[]{}`";
        // IP 地址直接作为域名
        internal const string IpAddressPattern = @"\b(?:\d{1,3}\.){3}\d{1,3}\b";
        internal const string HtmlDirName = "html";
        internal const string HtmlTmDirName = "htmltm";
        internal const string BaiduDirName = "baidu";
        internal const string MetaTagPattern = @"<meta\b[^>]*>";
        internal const string ScriptTagPattern = @"<script\b[^>]*>.*?</script>";
        // 保留的脚本
        internal const string LdJsonTypePattern = @"type\s*=\s*[""']?application/ld\+json";
        internal const string ProgramTitle = "网站下载工具";
    }
}
