using System.Windows.Forms;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 提取页（提取文件链接、提取 JSON 字段值）的共同控件：目录框、消息框、开始按钮、带问号的说明标签。
    /// </summary>
    internal class ExtractControls
    {
        public TextBox Dir { get; set; }
        public TextBox Msg { get; set; }
        public Button Btn { get; set; }
        public Label Tip { get; set; }
    }

    /// <summary>
    /// 提取页的默认样式：目录框默认为数据目录下的网站目录，消息框可全选，开始按钮图标，说明标签加问号。
    /// </summary>
    internal static class ExtractSetup
    {
        /// <summary>
        /// Every member of m is optional; a null control is skipped.
        /// </summary>
        internal static void Apply(UserControl self, ExtractControls m)
        {
            // The default is only filled into a blank box, so a folder already entered is kept.
            if (m.Dir != null && m.Dir.Text.IsWhiteSpace()) m.Dir.Text = AppSettings.DataFolder + FormTexts.WebsiteFolder;
            m.Msg?.SelectAllText();
            if (m.Btn != null)
            {
                m.Btn.Image = Properties.Resources.start;
                m.Btn.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                m.Btn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                m.Btn.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            m.Tip?.Tip();
        }
    }
}
