namespace Tool.Handler
{
    /// <summary>
    /// 集合名和导出提示。
    /// </summary>
    internal static class CollectionNames
    {
        // 授权记录的 LiteDB 集合名
        internal const string Cm = "License";
        internal const string ExportingFiles = "正在导出文件...";
    }
}
