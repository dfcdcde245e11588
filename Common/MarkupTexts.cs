namespace Tool.Common
{
    /// <summary>
    /// 词语提取的结束序列、词库路径和图片属性。
    /// </summary>
    internal static class MarkupTexts
    {
        internal const string QuotEntity = "&quot;";
        internal const string AmpEntity = "&amp;";
        internal const string AposEntity = "&#39;";
        internal const string DefaultHtmFile = "default.htm";
        internal const string WordListFileFormat = "Setting/{0}.txt";
        internal const string LoadingAttribute = "loading";
        internal const string LazyValue = "lazy";
        internal const string AltAttribute = "alt";
        internal const string TitleAttribute = "title";
        internal const string ImgTag = "img";
    }
}
