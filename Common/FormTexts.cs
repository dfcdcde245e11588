namespace Tool.Common
{
    /// <summary>
    /// 清理窗口、输入页和试用版尺寸限制的文字，以及数据目录下的目录名。
    /// </summary>
    internal static class FormTexts
    {
        internal const string CleaningText = "正在清理";
        internal const string CleanedText = "已清理";
        internal const string LogsWord = "日志";
        internal const string CacheWord = "缓存";
        internal const string SettingsWord = "设置";
        internal const string WebsitesWord = "网站";
        internal const string AllCleanedText = "全部清理完成";
        internal const string CleanDoneText = "清理完成";
        // 以下三项为 AppSettings.DataFolder 下的目录
        internal const string CacheFolder = "Cache";
        internal const string SettingFolder = "Setting";
        internal const string WebsiteFolder = "Website";
        // 试用版的下限，与 ExtensionTypes.Ql 相同
        internal const string Ql = "0";
        // 宽高上限，与 ExtensionTypes.Aw 相同
        internal const string Aw = "99999";
        // 大小上限，与 ExtensionTypes.Jc 相同
        internal const string Jc = "99999999";
        internal const string Tg = "试用版不能修改此项，请购买正式版";
        // UserAgent 下拉框的最后一项
        internal const string CustomUserAgentItem = "自定义";
        internal const string EnterUrlPrompt = "请输入网址";
        internal const string UrlSchemeMessage = "网址格式不正确，请以 http:// 或 https:// 开头";
        internal const string BadUrlMessage = "网址格式不正确";
        internal const string SavedText = "保存成功";
        internal const string NextStepText = "下一步";
        internal const string ChooseSaveFolderTitle = "选择保存文件夹";
    }
}
