namespace Tool.MainForm
{
    /// <summary>
    /// 批量下载结果（Res.Reason）中的失败原因。
    /// </summary>
    internal static class AppLinks
    {
        // 下载过程没有完成
        internal const string Vg = "下载未完成";
        // 下载时出错
        internal const string Bd = "下载出错";
    }
}
