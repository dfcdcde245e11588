/*
 * Builds a URL entry panel and passes its start button, input box and clear link to
 * ControlBinder.A as a WizardStep. The step's Next callback replaces this panel's contents with a
 * SiteUrlsPanel made from the trimmed URL, then returns true.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
	[ToolboxItem(false)]
	internal class UrlEntryPanel : UserControl
	{
		private IContainer components;

		private Label label1;

		internal TextBox tbxUrl;

		private Button btnStart;

		internal GroupBox groupBox1;

		private LinkLabel lbClear;

		private LinkLabel linkLabel1;

		internal UrlEntryPanel()
		{
			// This must run first, so btnStart, tbxUrl and lbClear are non-null when the
			// WizardStep is built.
			InitializeComponent();
			ControlBinder.A(new WizardStep
			{
				Descriptor = DownloadMode.GenerateSiteUrls,
				Panel = this,
				Btn = btnStart,
				Next = delegate
				{
					// The URL is read before Controls.Clear, which removes tbxUrl from this panel.
					string url = tbxUrl.Text.Trim();
					Controls.Clear();
					// After the clear, the SiteUrlsPanel is this panel's only child control.
					Controls.Add(new SiteUrlsPanel(url));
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
		/// btnStart starts disabled and lbClear starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.tbxUrl = new System.Windows.Forms.TextBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.lbClear = new System.Windows.Forms.LinkLabel();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top) | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("微软雅黑", 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.label1.Location = new System.Drawing.Point(97, 192);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(82, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "输入网址";
			this.tbxUrl.Font = new System.Drawing.Font("微软雅黑", 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.tbxUrl.Location = new System.Drawing.Point(101, 243);
			this.tbxUrl.Name = "tbxUrl";
			this.tbxUrl.Size = new System.Drawing.Size(787, 31);
			this.tbxUrl.TabIndex = 1;
			this.btnStart.Enabled = false;
			this.btnStart.Font = new System.Drawing.Font("微软雅黑", 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.btnStart.Location = new System.Drawing.Point(101, 298);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(787, 50);
			this.btnStart.TabIndex = 2;
			this.btnStart.Text = "-";
			this.btnStart.UseVisualStyleBackColor = true;
			this.groupBox1.Controls.Add(this.linkLabel1);
			this.groupBox1.Controls.Add(this.lbClear);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.tbxUrl);
			this.groupBox1.Controls.Add(this.btnStart);
			this.groupBox1.Location = new System.Drawing.Point(11, 11);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(6);
			this.groupBox1.Size = new System.Drawing.Size(996, 612);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "生成整站网址";
			this.linkLabel1.ActiveLinkColor = System.Drawing.Color.Gray;
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Cursor = System.Windows.Forms.Cursors.Default;
			this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.linkLabel1.LinkColor = System.Drawing.Color.DarkGray;
			this.linkLabel1.Location = new System.Drawing.Point(787, 200);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(104, 17);
			this.linkLabel1.TabIndex = 7;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "一键导出整站网址";
			this.linkLabel1.VisitedLinkColor = System.Drawing.Color.DarkGray;
			this.lbClear.AutoSize = true;
			this.lbClear.LinkColor = System.Drawing.Color.DarkGray;
			this.lbClear.Location = new System.Drawing.Point(894, 254);
			this.lbClear.Name = "lbClear";
			this.lbClear.Size = new System.Drawing.Size(56, 17);
			this.lbClear.TabIndex = 10;
			this.lbClear.TabStop = true;
			this.lbClear.Text = "清除网址";
			this.lbClear.Visible = false;
			this.lbClear.VisitedLinkColor = System.Drawing.Color.DarkGray;
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			base.Controls.Add(this.groupBox1);
			base.Font = new System.Drawing.Font("微软雅黑", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			base.Name = "UrlEntryPanel";
			base.Padding = new System.Windows.Forms.Padding(8);
			base.Size = new System.Drawing.Size(1018, 634);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
