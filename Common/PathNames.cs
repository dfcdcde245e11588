namespace Tool.Common
{
    /// <summary>
    /// 设置目录和临时数据库文件名。
    /// </summary>
    internal static class PathNames
    {
        // 接在 AppSettings.DataFolderTrimmed 之后
        internal const string SettingFolder = "/Setting/";
        // 接在临时目录之后
        internal const string DmDbFile = "/Dm.db";
    }
}
