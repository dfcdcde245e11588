namespace Tool.Common
{
    /// <summary>
    /// 生成文件名的提示和脚本、样式的扩展名。
    /// </summary>
    internal static class UxValues
    {
        internal const string BannerName = "正在生成";
        internal const string DataSource = "文件名";
        internal const string NoticeQuery = ".js";
        internal const string UtilityKey = ".css";
    }
}
