namespace Tool.Common
{
    /// <summary>
    /// base 标签、链接属性名和默认编码。
    /// </summary>
    internal static class HtmlNames
    {
        internal const string BaseTag = "base";
        internal const string HrefAttribute = "href";
        internal const string SrcAttribute = "src";
        internal const string DefaultEncoding = "utf-8";
    }
}
