namespace Tool.MainForm
{
    /// <summary>
    /// 系统盘提示、网址检查提示和相关文件名。
    /// </summary>
    internal static class NoticeTexts
    {
        // 带问号图标的标签文字，前面留出图标的位置
        internal const string Bg = "     {0}";
        // 相对 AppSettings.DataFolder，与 Qr 是同一个文件
        internal const string Df = "Setting/SysDrive.txt";
        // {0} 为 AppSettings.DataFolder
        internal const string Qr = "{0}Setting/SysDrive.txt";
        // {0} 为 AppSettings.DataFolder
        internal const string Nq = "{0}Setting/SysDrive2.txt";
        /// <summary>
        /// The colon follows {0}, so only the drive letter is passed; for example, C gives "C:".
        /// </summary>
        internal const string Ho = "保存地址位于系统盘 {0}:，重装系统时文件可能丢失，建议选择其他磁盘。再次选择系统盘将不再提示。";
        /// <summary>
        /// Same single drive-letter argument as Ho.
        /// </summary>
        internal const string Iv = "当前保存地址位于系统盘 {0}:，重装系统时文件可能丢失，建议在设置中改到其他磁盘。";
        internal const string Hp = "总进度";
        internal const string Na = "当前文件进度";
        internal const string Mq = "部分网址格式不正确，已写入文本文件";
        // 写在 Logs 下的文件名，扩展名为 ToolTexts.LogFileExtension
        internal const string Nr = "ErrorUrls";
        internal const string Xk = "该网址不支持下载";
    }
}
