namespace Tool.Service
{
    /// <summary>
    /// 默认编码名。
    /// </summary>
    internal static class Encodings
    {
        /// <summary>
        /// This is a name string, not an Encoding object, written in lowercase with a hyphen.
        /// </summary>
        internal const string Utf8 = "utf-8";
    }
}
