namespace Tool.Models
{
    /// <summary>
    /// How a downloaded item was classified.
    /// </summary>
    internal enum FileContentKind
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        Unknown = 0,

        Html = 1,

        Img = 2,

        File = 3,

        /// <summary>
        /// 有可能是文件或Html
        /// </summary>
        MayBeHtmlOrFile = 4,

        /// <summary>
        /// Classification failed.
        /// </summary>
        Error = 5,
    }
}
