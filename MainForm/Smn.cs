using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 整站下载的第一步：输入网站地址，下一步是下载参数（SiteDownloadPanel）。
    /// </summary>
    [ToolboxItem(false)]
    internal class Smn : AddressStep
    {
        /// <summary>
        /// Each subclass gives only its mode, its title and the panel built from the trimmed URL.
        /// </summary>
        internal Smn() : base(DownloadMode.SiteDownload, "整站下载", url => new SiteDownloadPanel(url))
        {
        }
    }

    /// <summary>
    /// 检查网站死链接的第一步：输入网站地址，下一步是检查参数（DeadLinkPanel）。
    /// </summary>
    [ToolboxItem(false)]
    internal class Sdl : AddressStep
    {
        internal Sdl() : base(DownloadMode.CheckDeadLinks, "检查网站死链接", url => new DeadLinkPanel(url))
        {
        }
    }

    /// <summary>
    /// 输入一个网站地址的第一步（Smn、Sdl）：下一步的控件由 next 按地址给出。
    /// </summary>
    [ToolboxItem(false)]
    internal class AddressStep : UserControl
    {
        private Label label1;
        internal TextBox tbxUrl;
        private Button btnStart;
        private GroupBox groupBox1;
        private LinkLabel lbClear;

        /// <summary>
        /// Name is the concrete type's name, such as Smn or Sdl, not AddressStep.
        /// </summary>
        protected AddressStep(DownloadMode mode, string title, Func<string, Control> next)
        {
            InitializeComponent();
            this.groupBox1.Text = title;
            this.Name = GetType().Name;
            ControlBinder.A(new WizardStep
            {
                Descriptor = mode,
                Panel = this,
                Btn = btnStart,
                Next = () =>
                {
                    // 先取出输入，再清空本页（输入框随之移除），下一步放进同一个控件
                    var url = tbxUrl.Text.Trim();
                    // Clear removes the group box without disposing it. The next panel then fills
                    // this same control.
                    Controls.Clear();
                    Controls.Add(next(url));
                    return true;
                },
                InputBox = tbxUrl,
                Clear = lbClear
            });
        }

        /// <summary>
        /// The start button begins disabled with the text "-", and the clear link begins hidden.
        /// This class never changes either.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbxUrl = new TextBox();
            this.btnStart = new Button();
            this.groupBox1 = new GroupBox();
            this.lbClear = new LinkLabel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.label1.Location = new Point(97, 192);
            this.label1.Name = "label1";
            this.label1.Text = "输入网址";
            this.tbxUrl.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.tbxUrl.Location = new Point(101, 243);
            this.tbxUrl.Name = "tbxUrl";
            this.tbxUrl.Size = new Size(787, 31);
            this.tbxUrl.TabIndex = 1;
            this.btnStart.Enabled = false;
            this.btnStart.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.btnStart.Location = new Point(101, 298);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(787, 50);
            this.btnStart.TabIndex = 2;
            this.btnStart.Text = "-";
            this.btnStart.UseVisualStyleBackColor = true;
            this.lbClear.AutoSize = true;
            this.lbClear.LinkColor = Color.DarkGray;
            this.lbClear.Location = new Point(894, 254);
            this.lbClear.Name = "lbClear";
            this.lbClear.TabStop = true;
            this.lbClear.Text = "清除网址";
            this.lbClear.Visible = false;
            this.groupBox1.Controls.Add(this.lbClear);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxUrl);
            this.groupBox1.Controls.Add(this.btnStart);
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
