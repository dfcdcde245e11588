namespace Tool.Common
{
    /// <summary>
    /// 批量下载方式的选项文字（与 Ea.Eh 的说明对应）。
    /// </summary>
    internal static class ScriptNames
    {
        internal const string StartScript = "合并下载";
        internal const string StopScript = "按域名分组";
        internal const string InstallScript = "逐个下载";
    }
}
