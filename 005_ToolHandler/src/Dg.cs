namespace Tool.Handler
{
    /// <summary>
    /// 采集步骤的前缀。
    /// </summary>
    internal static class Dg
    {
        internal const string Og = "正在准备，步骤 ";
    }
}
