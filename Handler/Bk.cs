namespace Tool.Handler
{
    /// <summary>
    /// 授权设置字符串的结尾校验字符。
    /// </summary>
    internal static class Bk
    {
        // 不提供：单个字符永远不等于空串，校验失败（未授权）
        internal const string Nv = "";
    }
}
