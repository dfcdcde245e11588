namespace Tool.MainForm
{
    /// <summary>
    /// 保存的下载模式（DownloadMode 的整数值）。
    /// </summary>
    internal class SavedDownloadMode
    {
        public int A { get; set; }
    }
}
