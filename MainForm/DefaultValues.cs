namespace Tool.MainForm
{
    /// <summary>
    /// 下载页面的默认值。
    /// </summary>
    internal static class DefaultValues
    {
        // 超时（秒）无法解析时恢复的值
        internal const string Xr = "30";
        internal const string Vj = "试用版只下载前 2 个网址";
    }
}
