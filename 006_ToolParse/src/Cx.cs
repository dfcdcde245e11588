namespace Tool.Parse
{
    /// <summary>
    /// 解析网页用的选择器、属性名和正则。
    /// </summary>
    internal static class Cx
    {
        // 注释中的 script 开始标签
        internal const string Ip = @"<script\b[^>]*>";
        // 注释中的 link 标签
        internal const string Bm = @"<link\b[^>]*>";
        internal const string Mv = "link[href]";
        internal const string En = "rel";
        // Flash
        internal const string Md = "embed[src]";
        // 既作选择器（style 元素）也作属性名
        internal const string Ey = "style";
        // 包住行内样式的类名
        internal const string Sb = "inline-style";
    }
}
