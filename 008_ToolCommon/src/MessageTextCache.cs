namespace Tool.Common
{
    /// <summary>
    /// 词语提取的结束序列、词库路径和图片属性。
    /// </summary>
    internal static class MessageTextCache
    {
        internal const string MessageText08 = "&quot;";
        internal const string MessageText07 = "&amp;";
        internal const string MessageText06 = "&#39;";
        internal const string MessageText36 = "default.htm";
        internal const string MessageText37 = "Setting/{0}.txt";
        internal const string MessageText43 = "loading";
        internal const string MessageText44 = "lazy";
        internal const string MessageText45 = "alt";
        internal const string MessageText46 = "title";
        internal const string MessageText47 = "img";
    }
}
