// Stand-in for the maker's DwrUi.Forms library (not served): the message window with an OK button its callers open.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DwrUi.Forms
{
    /// <summary>A small dialog showing a text and an OK button.</summary>
    public class MessageDialog : BaseForm
    {
        public MessageDialog(string text)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var label = new Label { AutoSize = true, MaximumSize = new Size(480, 0), Location = new Point(20, 24), Text = text };
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, AutoSize = true };
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
            var size = label.GetPreferredSize(new Size(480, 0));
            var width = Math.Max(size.Width, ok.Width);
            ok.Location = new Point(20 + width - ok.Width, label.Top + size.Height + 16);
            ClientSize = new Size(width + 40, ok.Bottom + 16);
        }
    }
}
