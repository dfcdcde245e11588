using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 进度列表的一行：序号和网址、进度条、已下载/总字节数。Tag 是行号的文字。
    /// </summary>
    [ToolboxItem(false)]
    internal class ProgressItem : UserControl
    {
        internal Label lblLink;
        private ProgressBar pgb;
        private Label lblSize;

        public ProgressItem()
        {
            this.lblLink = new Label { AutoEllipsis = true, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Name = "lblLink" };
            this.pgb = new ProgressBar { Dock = DockStyle.Right, Width = 160, Name = "pgb" };
            this.lblSize = new Label { Dock = DockStyle.Right, Width = 150, TextAlign = ContentAlignment.MiddleRight, Name = "lblSize" };
            // Docking runs from the last added control back to the first. So pgb takes the right
            // edge, lblSize sits left of it, and lblLink fills what is left.
            this.Controls.Add(this.lblLink);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.pgb);
            this.Height = 22;
            this.Padding = new Padding(2);
        }

        /// <summary>
        /// 按槽位的状态更新：0 空闲，1 开始下载网址，2 收到字节。可在任何线程调用。
        /// </summary>
        internal void SetValue(ProgressReport pm)
        {
            // BeginInvoke on a disposed control throws, so updates arriving after the row is
            // removed are dropped.
            if (this.IsDisposed) return;
            if (this.InvokeRequired)
            {
                // BeginInvoke does not block the download thread; it calls back in on the UI
                // thread.
                this.BeginInvoke(new MethodInvoker(() => this.SetValue(pm)));
                return;
            }

            // With no Tag, the row number is shown as empty text.
            var no = this.Tag?.ToString();
            switch (pm.State)
            {
                case 0:
                    this.lblLink.Text = no;
                    this.lblSize.Text = "";
                    this.pgb.Value = 0;
                    break;
                case 1:
                    this.lblLink.Text = no + "  " + pm.Url;
                    this.lblSize.Text = "";
                    this.pgb.Value = 0;
                    break;
                default:
                    this.lblLink.Text = no + "  " + pm.Url;
                    // Sizes are whole KB. For example, 1536000 of 3072000 bytes gives
                    // "1500K/3000K"; with no total, only the received amount is shown.
                    this.lblSize.Text = pm.TotalBytes > 0 ? $"{pm.ReceivedBytes / 1024}K/{pm.TotalBytes / 1024}K" : $"{pm.ReceivedBytes / 1024}K";
                    // Min caps the bar at 100. For example, 1536000 * 100 / 3072000 = 50; with no
                    // total, the bar stays at 0.
                    this.pgb.Value = pm.TotalBytes > 0 ? (int)(System.Math.Min(pm.ReceivedBytes, pm.TotalBytes) * 100 / pm.TotalBytes) : 0;
                    break;
            }
        }
    }
}
