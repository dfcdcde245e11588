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
        // 译文前后各加一个空格，避免与相邻文字连在一起
        internal const string Ou = " ";
        internal const string Rp = " ";
        internal const string Jl = "提示";
        internal const string Jh = "下载任务已完成";
    }
}
