namespace Tool.Handler
{
    /// <summary>
    /// 试用版在首页标题前加的标记。
    /// </summary>
    internal static class ReplaceTokens
    {
        internal const string Yi = "<title>";
        /// <summary>
        /// The opening tag is kept, so the marker lands at the start of the title text.
        /// </summary>
        internal const string Pj = "<title>[试用版] ";
    }
}
