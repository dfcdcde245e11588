using System.Drawing;
using DwrUi.Controls;

namespace Tool.MainForm
{
    /// <summary>
    /// 多行网址框的默认样式：不自动换行，边框颜色，底部提示。
    /// </summary>
    internal static class UrlBoxStyle
    {
        internal static void Init(LineTextBox self)
        {
            // Wrapping is off, so one address never splits across two lines.
            self.WordWrap = false;
            self.BorderColor = Color.FromArgb(200, 200, 200);
            self.HotColor = Color.FromArgb(27, 123, 210);
            self.MsgForeColor = Color.Gray;
            self.Msg = Ja.Ea;
        }
    }
}
