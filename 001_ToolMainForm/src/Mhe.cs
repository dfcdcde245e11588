using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 主窗体标题：软件名、版本号。
    /// </summary>
    internal static class Mhe
    {
        internal static void A(Mfm self)
        {
            self.Text = AppInfo.FullTitle;
        }
    }
}
