namespace Tool.Common
{
    /// <summary>
    /// 链接搜索勾选的扩展名；与 ExtensionDefaults 是同一张表，这里转发它的值。
    /// </summary>
    internal static class Ck
    {
        internal const string Nq = ExtensionDefaults.Nq;
        internal const string Uy = ExtensionDefaults.Uy;
    }
}
