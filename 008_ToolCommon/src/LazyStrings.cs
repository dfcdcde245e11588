namespace Tool.Common
{
    /// <summary>
    /// 转义的协议前缀、识别链接的默认关键字、目录前缀、清理用的正则和程序标题。
    /// </summary>
    internal static class LazyStrings
    {
        // 长度 4
        internal const string Vs = @"\/\/";
        // 长度 9
        internal const string Ot = @"http:\/\/";
        // 长度 10
        internal const string Bl = @"https:\/\/";
        internal const string Cg = "//";
        internal const string Bv = "href|url|link";
        internal const string Au = "src|script";
        internal const string Gg = "href|css|style";
        internal const string Gh = "src|img|image|pic";
        internal const string Oo = "href|file|download";
        // 词语的边界字符
        internal const string Gx = " \t\r\n\"'()<>[]{}`";
        // IP 地址直接作为域名
        internal const string Ft = @"\b(?:\d{1,3}\.){3}\d{1,3}\b";
        internal const string Eh = "html";
        internal const string Gd = "htmltm";
        internal const string Ok = "baidu";
        internal const string Si = @"<meta\b[^>]*>";
        internal const string Wp = @"<script\b[^>]*>.*?</script>";
        // 保留的脚本
        internal const string Uc = @"type\s*=\s*[""']?application/ld\+json";
        internal const string Lt = "网站下载工具";
    }
}
