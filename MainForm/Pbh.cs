using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Tool.Models;
using DwrUi.Controls;

namespace Tool.MainForm
{
    /// <summary>
    /// 批量网页下载的第一步：每行输入一个网页地址（也可从文本文件导入），下一步是下载参数。
    /// </summary>
    [ToolboxItem(false)]
    internal class Pbh : AddressListStep
    {
        /// <summary>
        /// back builds a fresh Pbh, so returning from the next step shows an empty first page.
        /// </summary>
        internal Pbh() : base(DownloadMode.BatchPageDownload, "批量网页下载", () => new Pbh())
        {
        }
    }

    /// <summary>
    /// 批量整站下载的第一步：每行输入一个网站地址（也可从文本文件导入），下一步逐个下载整站。
    /// </summary>
    [ToolboxItem(false)]
    internal class Sbt : AddressListStep
    {
        internal Sbt() : base(DownloadMode.BatchSiteDownload, "批量整站下载", () => new Sbt())
        {
        }
    }

    /// <summary>
    /// 每行输入一个地址的第一步（Pbh、Sbt）：下一步是 BatchDownloadPanel，back 给出返回时的新一页。
    /// </summary>
    [ToolboxItem(false)]
    internal class AddressListStep : UserControl
    {
        private Label label1;
        internal LineTextBox tbUrls;
        private Button btnStart;
        private GroupBox groupBox1;
        private LinkLabel lbClear;
        private LinkLabel lbImport;

        /// <summary>
        /// back is passed through to BatchDownloadPanel unchanged; mode decides between page and
        /// site download.
        /// </summary>
        protected AddressListStep(DownloadMode mode, string title, Func<UserControl> back)
        {
            InitializeComponent();
            this.groupBox1.Text = title;
            // Name is the runtime type, so it is "Pbh" or "Sbt", not "AddressListStep".
            this.Name = GetType().Name;
            tbUrls.InitUrlBox();
            ControlBinder.A(new WizardStep
            {
                Descriptor = mode,
                Panel = this,
                Btn = btnStart,
                Next = () =>
                {
                    // 先取出输入，再清空本页（输入框随之移除），下一步放进同一个控件
                    var urls = tbUrls.Lines.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()).ToList();
                    Controls.Clear();
                    // Blank lines are already dropped and the rest trimmed; duplicate addresses
                    // are kept and passed on in input order.
                    Controls.Add(new BatchDownloadPanel(urls, mode, back));
                    // Returning true lets the wizard treat the step as done.
                    return true;
                },
                InputBox = tbUrls.rtb,
                Clear = lbClear
            });
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbUrls = new LineTextBox();
            this.btnStart = new Button();
            this.groupBox1 = new GroupBox();
            this.lbClear = new LinkLabel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.label1.Location = new Point(97, 50);
            this.label1.Name = "label1";
            this.label1.Text = "输入网址（每行一个）";
            this.tbUrls.Location = new Point(101, 90);
            this.tbUrls.Name = "tbUrls";
            this.tbUrls.Size = new Size(787, 380);
            this.tbUrls.TabIndex = 1;
            this.tbUrls.WordWrap = false;
            this.btnStart.Enabled = false;
            this.btnStart.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.btnStart.Location = new Point(101, 490);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(787, 50);
            this.btnStart.TabIndex = 2;
            this.btnStart.Text = "-";
            this.btnStart.UseVisualStyleBackColor = true;
            this.lbClear.AutoSize = true;
            this.lbClear.LinkColor = Color.DarkGray;
            this.lbClear.Location = new Point(894, 64);
            this.lbClear.Name = "lbClear";
            this.lbClear.TabStop = true;
            this.lbClear.Text = "清除网址";
            this.lbClear.Visible = false;
            this.groupBox1.Controls.Add(this.lbClear);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbUrls);
            this.groupBox1.Controls.Add(this.btnStart);
            this.lbImport = new LinkLabel { AutoSize = true, LinkColor = Color.DarkGray, Location = new Point(894, 94), Name = "lbImport", TabStop = true, Text = "导入网址" };
            this.lbImport.Click += (s, e) => ProcessLauncher.ImportUrls(ParentForm, tbUrls.rtb);
            this.groupBox1.Controls.Add(this.lbImport);
            this.groupBox1.Location = new Point(11, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(6);
            this.groupBox1.Size = new Size(996, 612);
            this.groupBox1.TabStop = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
