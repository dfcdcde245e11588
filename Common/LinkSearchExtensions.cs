namespace Tool.Common
{
    /// <summary>
    /// 链接搜索勾选的扩展名；与 ExtensionDefaults 是同一张表，这里转发它的值。
    /// </summary>
    internal static class LinkSearchExtensions
    {
        internal const string ScriptExtension = ExtensionDefaults.ScriptExtension;
        internal const string StyleExtension = ExtensionDefaults.StyleExtension;
    }
}
