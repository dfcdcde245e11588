namespace Tool.Common
{
    /// <summary>
    /// base 标签、链接属性名和默认编码。
    /// </summary>
    internal static class Go
    {
        internal const string Fv = "base";
        internal const string Gp = "href";
        internal const string Wh = "src";
        internal const string Xy = "utf-8";
    }
}
