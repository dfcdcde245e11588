namespace Tool.MainForm
{
    /// <summary>
    /// 共用提示框的样式。
    /// </summary>
    internal static class ToolTipStyle
    {
        internal static void Apply()
        {
            // This changes the shared tooltip object, so every control using it is affected.
            SharedToolTip.Object.Style(8000, 400);
        }
    }
}
