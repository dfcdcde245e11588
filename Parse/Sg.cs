namespace Tool.Parse
{
    /// <summary>
    /// 授权校验失败时的日志。
    /// </summary>
    internal static class Sg
    {
        /// <summary>
        /// Em covers hyperlinks and Hw covers resource links. The failed check is the same for
        /// both.
        /// </summary>
        internal const string Em = "授权校验未通过，停止识别超链接";
        internal const string Hw = "授权校验未通过，停止识别资源链接";
    }
}
