namespace Tool.Handler
{
    /// <summary>
    /// 采集过程的格式化提示文字。
    /// </summary>
    internal static class FormatStrings
    {
        internal const string CollectingResources = "正在收集网页中的资源...";
        internal const string SelectingPages = "正在筛选需要分析的网页...";
        /// <summary>
        /// The placeholders are string.Format indexes. Callers must pass that many arguments, or
        /// Format throws.
        /// </summary>
        internal const string AnalysingFrom = "正在分析网页，从第 {0} 个开始，共 {1} 个";
        internal const string AnalysingRange = "正在分析网页 {0}~{1}/{2}：{3}";
        internal const string BuildingDataModel = "正在生成数据模型...";
        internal const string DownloadingPages = "开始下载网页，已下载 {0} 个，共 {1} 个";
        internal const string ProcessingPages = "开始处理网页，已处理 {0} 个，共 {1} 个";
        internal const string LoadingMapData = "正在加载映射数据 {0}-{1}/{2}";
        internal const string DownloadingItems = "开始下载{0}，已下载 {1} 个，共 {2} 个";
        /// <summary>
        /// {0} receives the reason text.
        /// </summary>
        internal const string Jf = "授权校验未通过（{0}）";
    }
}
