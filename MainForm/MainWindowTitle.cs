using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 主窗体标题：软件名、版本号。
    /// </summary>
    internal static class MainWindowTitle
    {
        /// <summary>
        /// This replaces the Text set in the designer with AppInfo.FullTitle.
        /// </summary>
        internal static void Apply(MainWindow self)
        {
            self.Text = AppInfo.FullTitle;
        }
    }
}
