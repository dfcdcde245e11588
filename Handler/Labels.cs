namespace Tool.Handler
{
    /// <summary>
    /// 页面参数缓存的目录、扩展名和密钥，以及保存进度文字。
    /// </summary>
    internal static class Labels
    {
        // 接在 AppSettings.DataFolderTrimmed 之后，与 PathNames.SettingFolder 相同
        internal const string SettingDir = "/Setting/";
        internal const string CacheExtension = ".dat";
        // 缓存文件的加密密钥（8 个字符）
        internal const string CacheKey = "PvCache8";
        internal const string ProgressLabel = "正在保存网页数据，网页总数：";
    }
}
