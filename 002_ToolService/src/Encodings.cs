namespace Tool.Service
{
    /// <summary>
    /// 默认编码名。
    /// </summary>
    internal static class Encodings
    {
        internal const string Xy = "utf-8";
    }
}
