namespace Tool.Common
{
    /// <summary>
    /// 下载完成提示和任务目录前缀。
    /// </summary>
    internal static class DownloadTexts
    {
        // 两段，以 | 分隔，与 ButtonTexts.Wp 相同
        internal const string DoneAndLocationTexts = "下载完成|保存位置：";
        internal const string TaskFolderPrefix = "Task_";
    }
}
