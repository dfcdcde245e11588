namespace Tool.Handler
{
    /// <summary>
    /// 资源下载的提示文字、内容类型，以及试用版固定的尺寸范围（数字文字，按 int 解析）。
    /// </summary>
    internal static class ExtensionTypes
    {
        internal const string Organizing = "正在整理";
        internal const string Downloading = "正在下载";
        internal const string Matching = "正在匹配";
        internal const string SavePathSuffix = "的保存路径";
        // 与 FormTexts.Ql 相同
        internal const string Ql = "0";
        // 与 FormTexts.Aw 相同
        internal const string Aw = "99999";
        // 与 FormTexts.Jc 相同
        internal const string Jc = "99999999";
        internal const string OctetStream = "application/octet-stream";
        /// <summary>
        /// Documents use the same content type as OctetStream.
        /// </summary>
        internal const string DocumentContentType = "application/octet-stream";
        internal const string TextContentType = "text/plain";
        /// <summary>
        /// This is the bare word xml, not a full media type.
        /// </summary>
        internal const string XmlContentType = "xml";
    }
}
