namespace Tool.Common
{
    /// <summary>
    /// 默认扩展名和生成文件名的提示（LinkSearchExtensions 转发其中的 ScriptExtension、StyleExtension）。
    /// </summary>
    internal static class ExtensionDefaults
    {
        internal const string Nq = ".js";
        internal const string Uy = ".css";
        internal const string Ey = ".jpg";
        internal const string Ce = ".swf";
        internal const string Qw = "正在添加";
        internal const string Na = "扩展名";
        internal const string Rd = "文件名";
    }
}
