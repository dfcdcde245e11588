namespace Tool.Handler
{
    /// <summary>
    /// 首页的文件名。
    /// </summary>
    internal static class FileNameDefaults
    {
        /// <summary>
        /// Already ends in .html; FileExtensions.Html must not be appended again.
        /// </summary>
        internal const string IndexPage = "index.html";
    }
}
