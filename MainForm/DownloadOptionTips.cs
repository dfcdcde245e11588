namespace Tool.MainForm
{
    /// <summary>
    /// 下载参数的提示文字。
    /// </summary>
    internal static class DownloadOptionTips
    {
        internal const string Bm = "下载单个文件的超时时间（秒）";
        internal const string Ha = "同时下载网页中链接的附件（如 zip、rar、pdf 等）";
        internal const string Lw = "与原站一致：只下载当前域名；其他选项同时下载子域名";
        internal const string Up = "勾选后站外超链接保持原网址";
        internal const string Lx = "不勾选时站外超链接将被移除";
    }
}
