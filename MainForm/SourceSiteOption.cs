namespace Tool.MainForm
{
    /// <summary>
    /// 下拉框中表示“与原站相同”的选项文字。
    /// </summary>
    internal static class SourceSiteOption
    {
        // 与 SiteSettings.SourceSiteLabel 相同；其他选项保存为 true
        internal const string Same = "与原站一致";
    }
}
