namespace Tool.Common
{
    /// <summary>
    /// 设置目录和临时数据库文件名。
    /// </summary>
    internal static class Sn
    {
        // 接在 AppSettings.DataFolderTrimmed 之后
        internal const string Dr = "/Setting/";
        // 接在临时目录之后
        internal const string Rm = "/Dm.db";
    }
}
