namespace Tool.MainForm
{
    /// <summary>
    /// “导入网址”按钮的文字。
    /// </summary>
    internal static class Tz
    {
        internal const string Nd = "导入网址";
        internal const string Nk = "正式版可用";
        internal const string Ru = "从文本文件导入网址，每行一个";
        /// <summary>
        /// {0} takes the number of imported addresses.
        /// </summary>
        internal const string Sb = "已导入 {0} 个网址";
    }
}
