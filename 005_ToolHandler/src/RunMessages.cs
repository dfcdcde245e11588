namespace Tool.Handler
{
    /// <summary>
    /// 翻译和任务完成的提示文字。
    /// </summary>
    internal static class RunMessages
    {
        internal const string Vt = "正在翻译第 {1}/{0} 个文件：{2}";
        internal const string Bg = "正在翻译第 {1}/{0} 个文件 {3}：{2}";
        internal const string Bx = "翻译失败";
        internal const string Nu = "写入翻译结果失败";
        internal const string Ti = "重试翻译 ";
        // 译文放回 TextProcessor.Tokenize 留下的 span 之间（同 StringResources.DecodedText009/010），
        // 标签的占位符才能还原
        internal const string Ou = "<span>";
        internal const string Rp = "</span>";
        internal const string Jl = "提示";
        internal const string Jh = "下载任务已完成";
    }
}
