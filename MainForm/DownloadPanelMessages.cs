namespace Tool.MainForm
{
    /// <summary>
    /// 下载页面保存目录的提示。
    /// </summary>
    internal static class DownloadPanelMessages
    {
        /// <summary>
        /// Shown when no save folder has been chosen.
        /// </summary>
        internal const string Is = "请选择保存地址";
        internal const string Ph = "保存地址无法创建，请重新选择";
        internal const string Ep = "下载失败，请检查网址能否在浏览器中正常打开";
    }
}
