namespace Tool.MainForm
{
    /// <summary>
    /// 插入 canonical 标签设置页的文字。
    /// </summary>
    internal static class UiMessages
    {
        internal const string Lf = "网址首页地址格式不正确，请以 http:// 或 https:// 开头";
        internal const string Vg = "填写网站首页地址，以 http:// 或 https:// 开头，末尾不带 /";
    }
}
