namespace Tool.Common
{
    /// <summary>
    /// 页面清理判断的标签片段和正则。
    /// </summary>
    internal static class TagFragments
    {
        /// <summary>
        /// The lazy .*? stops at the first ?&gt;.
        /// </summary>
        internal const string ProcessingInstructionPattern = @"<\?.*?\?>";
        internal const string CommentStart = "<!--";
        internal const string NoscriptStart = "<noscript";
        internal const string IframeStart = "<iframe";
        internal const string ObjectStart = "<object";
        internal const string ParamStart = "<param";
        internal const string EmbedStart = "<embed";
        internal const string AppletStart = "<applet";
        internal const string LinkStart = "<link";
        /// <summary>
        /// Matched as a plain word, not a tag.
        /// </summary>
        internal const string StylesheetWord = "stylesheet";
        internal const string BaseStart = "<base";
        internal const string CanvasStart = "<canvas";
        internal const string ProcessingInstructionStart = "<?";
        internal const string SvgStart = "<svg";
        /// <summary>
        /// Matches a single character. There is no quantifier, so each break or tab is a separate
        /// match.
        /// </summary>
        internal const string BreakOrTabPattern = @"[\r\n\t]";
    }
}
