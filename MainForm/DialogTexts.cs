namespace Tool.MainForm
{
    /// <summary>
    /// 打开文本文件对话框、恢复默认设置和保存失败的文字。
    /// </summary>
    internal static class DialogTexts
    {
        internal const string Nb = "选择文本文件";
        // OpenFileDialog.Filter
        internal const string Xn = "文本文件(*.txt)|*.txt";
        internal const string Jc = "已恢复默认设置";
        internal const string Sf = "保存失败，请检查设置文件能否写入";
    }
}
