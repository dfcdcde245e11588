namespace Tool.MainForm
{
    /// <summary>
    /// 下载完成后打开的文件和帮助页的文件名。
    /// </summary>
    internal static class DefaultFileNames
    {
        // 保存目录下的首页（死链检查时为报告）
        internal const string So = "index.html";
        // 识别规则帮助页，接在 TipTexts.Tc 中
        internal const string Tn = "rule.html";
    }
}
