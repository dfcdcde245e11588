namespace Tool.Common
{
    /// <summary>
    /// 不足一天的耗时格式。
    /// </summary>
    internal static class IcValues
    {
        internal const string UploadToken = "HH:mm:ss";
    }
}
