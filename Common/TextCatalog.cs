namespace Tool.Common
{
    /// <summary>
    /// 插入文字时保护的正则、分段和占位格式、关键词链接格式。
    /// </summary>
    internal static class TextCatalog
    {
        internal const string LookupText01 = "id";
        // 两次格式化：先填链接，再填关键词
        internal const string LookupText02 = "<a href=\"{0}\">{{0}}</a>";
        internal const string LookupText03 = "<[^>]+>";
        internal const string LookupText04 = @"<script\b[^>]*>.*?</script>";
        internal const string LookupText05 = @"<style\b[^>]*>.*?</style>";
        internal const string LookupText06 = "<!--.*?-->";
        /// <summary>
        /// \1 makes the closing tag repeat the opening name, so &lt;pre&gt;…&lt;/code&gt; is not
        /// taken as one block.
        /// </summary>
        internal const string LookupText07 = @"<(textarea|pre|code)\b[^>]*>.*?</\1>";
        internal const string LookupText10 = @"<title\b[^>]*>.*?</title>";
        internal const string LookupText08 = "{0}{1}";
        // 占位写成标签形式，分段时不会被改动
        internal const string LookupText09 = "<k{0:N}>";
        internal const string LookupText13 = @"\s+on[a-z]+\s*=\s*(?:""[^""]*""|'[^']*')";
        internal const string LookupText14 = "index.htm";
    }
}
