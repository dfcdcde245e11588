namespace Tool.Handler
{
    /// <summary>
    /// 生成保存路径和下载时的提示文字。
    /// </summary>
    internal static class MessagePrefixes
    {
        internal const string Cp = "正在下载";
        internal const string Pa = "正在保存网页路径...";
        internal const string Gf = "正在保存样式表路径...";
        internal const string Wv = "正在保存脚本路径...";
        internal const string Ww = "正在保存图片路径...";
        internal const string Jb = "正在保存背景图片路径...";
        internal const string Ry = "正在保存字体路径...";
        internal const string Qj = "正在保存Flash路径...";
        internal const string Dk = "正在保存文件路径...";
        internal const string Ia = "正在收集网页资源...";
        internal const string Ja = "正在生成";
    }
}
