namespace Tool.Common
{
    /// <summary>
    /// 页面清理判断的标签片段和正则。
    /// </summary>
    internal static class StringTableTwo
    {
        internal const string TextTwo09 = @"<\?.*?\?>";
        internal const string TextTwo10 = "<!--";
        internal const string TextTwo11 = "<noscript";
        internal const string TextTwo12 = "<iframe";
        internal const string TextTwo13 = "<object";
        internal const string TextTwo14 = "<param";
        internal const string TextTwo15 = "<embed";
        internal const string TextTwo16 = "<applet";
        internal const string TextTwo17 = "<link";
        internal const string TextTwo18 = "stylesheet";
        internal const string TextTwo19 = "<base";
        internal const string TextTwo20 = "<canvas";
        internal const string TextTwo21 = "<?";
        internal const string TextTwo22 = "<svg";
        internal const string TextTwo23 = @"[\r\n\t]";
    }
}
