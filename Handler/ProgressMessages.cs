namespace Tool.Handler
{
    /// <summary>
    /// 采集阶段完成的提示文字。
    /// </summary>
    internal static class ProgressMessages
    {
        /// <summary>
        /// These are completion texts, so unlike the in-progress texts they have no ellipsis.
        /// </summary>
        internal const string ResourcesCollected = "资源采集完成";
        internal const string SavePathsBuilt = "保存路径生成完成";
    }
}
