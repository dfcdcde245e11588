namespace Tool.Common
{
    /// <summary>
    /// 随机词、翻译分词的占位与正则、资源清理的正则和代理前缀。
    /// </summary>
    internal static class StringResources
    {
        internal const string DecodedText001 = "敏感词正则表达式格式不正确";
        internal const string DecodedText002 = "display:none;";
        /// <summary>
        /// Placeholders: {0} is the wrapped text, {1} is put before color: in the same style
        /// attribute, and {2} is the colour. A non-empty {1} must end with a semicolon, as
        /// DecodedText002 does.
        /// </summary>
        internal const string DecodedText003 = "<span style=\"{1} color:{2};\">{0}</span>";
        internal const string DecodedText004 = "</body>";
        internal const string DecodedText005 = @"(?:url|src|href)\s*[:=]\s*[""']?";
        internal const string DecodedText006 = @"\bhost\s*:\s*";
        /// <summary>
        /// Matches one character that Windows does not allow in file names, plus tab.
        /// </summary>
        internal const string DecodedText007 = @"[\\/:*?""<>|\t]";
        internal const string DecodedText008 = @"^\s*data:image/[a-z0-9.+-]+;base64,";
        // 分词占位：标签占位为 010 + GUID + 009，文字段落成为“虚假 span”
        internal const string DecodedText009 = "<span>";
        /// <summary>
        /// Text runs are lifted with DecodedText011. DecodedText012 drops the wrappers through
        /// lookarounds. Singleline lets a run cross line breaks.
        /// </summary>
        internal const string DecodedText010 = "</span>";
        internal const string DecodedText011 = "<span>.*?</span>";
        internal const string DecodedText012 = "(?<=<span>).*?(?=</span>)";
        internal const string DecodedText013 = @"[\r\n\t]+";
        internal const string DecodedText014 = @"<script\b[^>]*>.*?</script>";
        internal const string DecodedText015 = @"<style\b[^>]*>.*?</style>";
        internal const string DecodedText016 = "<!--.*?-->";
        internal const string DecodedText017 = "<[^>]+>";
        internal const string DecodedText018 = "meta";
        internal const string DecodedText019 = "name";
        internal const string DecodedText020 = "keywords";
        internal const string DecodedText021 = "description";
        internal const string DecodedText022 = "content";
        // 代理地址，只指向本机
        internal const string DecodedText041 = "http://127.0.0.1";
        internal const string DecodedText080 = "正在检查已下载的文件...";
        internal const string DecodedText108 = @"https?://[^\s""'<>]+";
        internal const string DecodedText109 = @"<style\b[^>]*>.*?</style>|<script\b[^>]*>.*?</script>";
        internal const string DecodedText110 = @"<script\b[^>]*>.*?</script>";
        internal const string DecodedText111 = @"<style\b[^>]*>.*?</style>";
        internal const string DecodedText112 = @"/\*.*?\*/";
        // 外层占位还原为空
        internal const string Du = "";
    }
}
