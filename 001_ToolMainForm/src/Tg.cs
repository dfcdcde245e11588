namespace Tool.MainForm
{
    /// <summary>
    /// 打开文本文件对话框和恢复默认设置的文字。
    /// </summary>
    internal static class Tg
    {
        internal const string Nb = "选择文本文件";
        // OpenFileDialog.Filter
        internal const string Xn = "文本文件(*.txt)|*.txt";
        internal const string Jc = "已恢复默认设置";
    }
}
