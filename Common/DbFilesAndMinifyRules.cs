namespace Tool.Common
{
    /// <summary>
    /// 数据库文件名和网页压缩规则（MinifyPatterns 与 MinifyReplacements 按下标成对：正则，替换内容）。
    /// </summary>
    internal static class DbFilesAndMinifyRules
    {
        // 接在 FormTexts.CacheFolder 之后
        internal const string ResourceDbFile = "/Res.db";
        // 配置库，相对 AppSettings.DataFolder
        internal const string SettingDbFile = "Setting/Setting.db";
        internal static readonly string[] MinifyPatterns = { @">\s+<", @"<!--(?!\[if).*?-->", @"\s{2,}" };
        internal static readonly string[] MinifyReplacements = { "><", "", " " };
    }
}
