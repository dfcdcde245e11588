namespace Tool.Handler
{
    /// <summary>
    /// 网页的扩展名。
    /// </summary>
    internal static class FileExtensions
    {
        /// <summary>
        /// Includes the leading dot, so it is appended directly to a name.
        /// </summary>
        internal const string Html = ".html";
    }
}
