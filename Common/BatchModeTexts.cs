namespace Tool.Common
{
    /// <summary>
    /// 批量下载方式的选项文字（与 Ea.Eh 的说明对应）。
    /// </summary>
    internal static class BatchModeTexts
    {
        internal const string MergedDownload = "合并下载";
        internal const string GroupByDomain = "按域名分组";
        internal const string OneByOne = "逐个下载";
    }
}
