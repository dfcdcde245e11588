/*
 * Shows a URL entry step for site-image downloading and registers its text box, start button and
 * clear link with ControlBinder as a WizardStep. When the step's Next runs, the control replaces
 * its own contents with a SiteImageDownloader built from the trimmed address and returns true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// Kept out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class SiteImageDownloadForm : UserControl
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components;
        private Label label1;
        private TextBox tbxUrl;
        private Button btnStart;
        private GroupBox groupBox1;
        private LinkLabel lbClear;
        private LinkLabel linkLabel1;

        internal SiteImageDownloadForm()
        {
            InitializeComponent();

            // The bound step is keyed by DownloadMode.SiteImageDownload and uses this control as
            // its panel.
            ControlBinder.Bind(new WizardStep
            {
                Descriptor = DownloadMode.SiteImageDownload,
                Panel = this,
                Btn = this.btnStart,
                Next = () =>
                {
                    // Read and trim the address first, because the clear below removes the text
                    // box along with its group box.
                    var url = tbxUrl.Text.Trim();
                    // Empties the whole panel so the downloader view takes its place inside this
                    // same control.
                    this.Controls.Clear();
                    this.Controls.Add(new SiteImageDownloader(url));
                    return true;
                },
                InputBox = tbxUrl,
                Clear = lbClear
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every child inside groupBox1; the start button begins disabled and the clear link
        /// hidden, and nothing in this class changes either.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbxUrl = new TextBox();
            this.btnStart = new Button();
            this.groupBox1 = new GroupBox();
            this.linkLabel1 = new LinkLabel();
            this.lbClear = new LinkLabel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.Location = new Point(97, 192);
            this.label1.Name = "label1";
            this.label1.Size = new Size(82, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "输入网址";
            // 
            // tbxUrl
            // 
            this.tbxUrl.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.tbxUrl.Location = new Point(101, 243);
            this.tbxUrl.Name = "tbxUrl";
            this.tbxUrl.Size = new Size(787, 31);
            this.tbxUrl.TabIndex = 1;
            // 
            // btnStart
            // 
            this.btnStart.Enabled = false;
            this.btnStart.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.btnStart.Location = new Point(101, 298);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(787, 50);
            this.btnStart.TabIndex = 20;
            this.btnStart.Text = "-";
            this.btnStart.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.linkLabel1);
            this.groupBox1.Controls.Add(this.lbClear);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxUrl);
            this.groupBox1.Controls.Add(this.btnStart);
            this.groupBox1.Location = new Point(11, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(6);
            this.groupBox1.Size = new Size(996, 612);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "整站图片下载";
            // 
            // linkLabel1
            // 
            this.linkLabel1.ActiveLinkColor = Color.Gray;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Cursor = Cursors.Default;
            this.linkLabel1.LinkBehavior = LinkBehavior.NeverUnderline;
            this.linkLabel1.LinkColor = Color.DarkGray;
            this.linkLabel1.Location = new Point(739, 200);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(152, 17);
            this.linkLabel1.TabIndex = 7;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "输入要下载图片的网站地址";
            this.linkLabel1.VisitedLinkColor = Color.DarkGray;
            // 
            // lbClear
            // 
            this.lbClear.AutoSize = true;
            this.lbClear.LinkColor = Color.DarkGray;
            this.lbClear.Location = new Point(894, 254);
            this.lbClear.Name = "lbClear";
            this.lbClear.Size = new Size(56, 17);
            this.lbClear.TabIndex = 10;
            this.lbClear.TabStop = true;
            this.lbClear.Text = "清除网址";
            this.lbClear.Visible = false;
            this.lbClear.VisitedLinkColor = Color.DarkGray;
            // 
            // SiteImageDownloadForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "SiteImageDownloadForm";
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
