namespace Tool.Common
{
    /// <summary>
    /// 生成文件名的提示和脚本、样式的扩展名。
    /// </summary>
    internal static class FileNamingTexts
    {
        internal const string GeneratingText = "正在生成";
        internal const string FileNameWord = "文件名";
        internal const string ScriptExtension = ".js";
        internal const string StyleExtension = ".css";
    }
}
