/*
 * Ties one UrlEntry to the name text box, URL text box and remove button that edit it; all four
 * are plain settable references.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 配置下载页
    /// </summary>
    internal class EditRow
    {
        public UrlEntry Entry { get; set; }
        public TextBox NameBox { get; set; }
        public TextBox UrlBox { get; set; }
        public Button RemoveButton { get; set; }
    }
}
