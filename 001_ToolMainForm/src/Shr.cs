namespace Tool.MainForm
{
    /// <summary>
    /// 共用提示框的样式。
    /// </summary>
    internal static class Shr
    {
        internal static void A()
        {
            Tts.Object.Style(8000, 400);
        }
    }
}
