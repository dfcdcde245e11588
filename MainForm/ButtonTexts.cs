namespace Tool.MainForm
{
    /// <summary>
    /// 下载按钮的文字（按钮文字同时表示运行状态）和编码选项。
    /// </summary>
    internal static class ButtonTexts
    {
        // 与设计器中 btnDl 的初始文字相同
        internal const string Hv = "开始下载";
        internal const string Qv = "停止下载";
        // 编码下拉框中“不转换编码”的选项，与 SiteSettings.SourceSiteLabel 相同
        internal const string Si = "与原站一致";
        // 两段，以 | 分隔：完成提示 | 保存目录前缀
        internal const string Wp = "下载完成|保存位置：";
    }
}
