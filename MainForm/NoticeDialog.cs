using System.Drawing;
using System.Windows.Forms;
using DwrUi.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 提示窗口：一段文字和“知道了”按钮。
    /// </summary>
    internal class NoticeDialog : BaseForm
    {
        internal NoticeDialog(string text)
        {
            this.Text = "提示";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            var lbl = new Label { AutoSize = true, MaximumSize = new Size(420, 0), Location = new Point(20, 24), Text = text };
            var btn = new Button { Text = "知道了", DialogResult = DialogResult.OK, AutoSize = true };
            this.Controls.Add(lbl);
            this.Controls.Add(btn);
            this.AcceptButton = btn;
            this.CancelButton = btn;
            // The text wraps at 420 px and grows downward.
            var size = lbl.GetPreferredSize(new Size(420, 0));
            // The button is right-aligned under the wider of the text and the button. For example,
            // text 300 and button 75 give x = 20 + 300 - 75 = 245.
            btn.Location = new Point(20 + System.Math.Max(size.Width, btn.Width) - btn.Width, lbl.Top + size.Height + 16);
            // 20 px margin on each side (+40), and 16 px below the button.
            this.ClientSize = new Size(System.Math.Max(size.Width, btn.Width) + 40, btn.Bottom + 16);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData) || base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
