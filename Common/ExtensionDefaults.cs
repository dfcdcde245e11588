namespace Tool.Common
{
    /// <summary>
    /// 默认扩展名和生成文件名的提示（LinkSearchExtensions 转发其中的 ScriptExtension、StyleExtension）。
    /// </summary>
    internal static class ExtensionDefaults
    {
        internal const string ScriptExtension = ".js";
        internal const string StyleExtension = ".css";
        internal const string ImageExtension = ".jpg";
        internal const string FlashExtension = ".swf";
        internal const string AddingText = "正在添加";
        internal const string ExtensionWord = "扩展名";
        internal const string FileNameWord = "文件名";
    }
}
