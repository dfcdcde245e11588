namespace Tool.Parse
{
    /// <summary>
    /// 解析网页用的选择器、属性名和正则。
    /// </summary>
    internal static class ParseConstants
    {
        // 注释中的 script 开始标签
        internal const string ScriptTagPattern = @"<script\b[^>]*>";
        // 注释中的 link 标签
        internal const string LinkTagPattern = @"<link\b[^>]*>";
        internal const string LinkHrefSelector = "link[href]";
        internal const string RelAttribute = "rel";
        // Flash
        internal const string EmbedSrcSelector = "embed[src]";
        // 既作选择器（style 元素）也作属性名
        internal const string Style = "style";
        // 包住行内样式的类名
        internal const string InlineStyleClass = "inline-style";
    }
}
