using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
	/// <summary>
	///规则设置：组成字段的字符串或表达式
	/// </summary>
	internal partial class TextRuleForm : BaseForm
	{

		#region ======自动生成

		private System.ComponentModel.IContainer components = null;

		internal Tool.MainForm.SuggestTextBox tbxRegexs;
		internal CheckBox cbxMatch;
		internal GroupBox gbxMc;
		internal Label lblMc;
		internal Button btnSave;
		internal Label lblDesc;
		internal GroupBox gbxB;
		internal TextBox tbxCode;
		internal GroupBox gbxT;
		internal Label label2;
		internal PictureBox pbxMc;
		internal Panel panel1;
		internal CheckBox cbxConv;
		internal Label lblTip;
		internal PictureBox pbxAdd;

		internal RuleEditArgs Md { get; set; }

		/// <summary>
		/// 添加的情况下，model为null
		/// 编辑的情况下，model是已有数据
		/// </summary>
		/// <param name="md"></param>
		public TextRuleForm(RuleEditArgs md)
		{
			if (md == null) return;
			Md = md;

			InitializeComponent();
			TextRuleSetup.Init(this);
		}

		/// <summary>
		/// 按下ENTER切换焦点，在下拉列表出现的时候，按下Enter就删除列表
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (this.tbxRegexs.ListBox.Visible)
			{
				if (keyData == Keys.Return)
				{
					this.tbxRegexs.EnterKey();
					return true;
				}
				return false;
			}
			return UiHelper.Esc(this, msg, keyData);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be 
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextRuleForm));
			this.cbxMatch = new System.Windows.Forms.CheckBox();
			this.gbxMc = new System.Windows.Forms.GroupBox();
			this.lblMc = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.lblDesc = new System.Windows.Forms.Label();
			this.gbxB = new System.Windows.Forms.GroupBox();
			this.tbxCode = new System.Windows.Forms.TextBox();
			this.gbxT = new System.Windows.Forms.GroupBox();
			this.pbxAdd = new System.Windows.Forms.PictureBox();
			this.cbxConv = new System.Windows.Forms.CheckBox();
			this.lblTip = new System.Windows.Forms.Label();
			this.pbxMc = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbxRegexs = new Tool.MainForm.SuggestTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.gbxMc.SuspendLayout();
			this.gbxB.SuspendLayout();
			this.gbxT.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxAdd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxMc)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbxMatch
			// 
			this.cbxMatch.AutoSize = true;
			this.cbxMatch.Location = new System.Drawing.Point(204, 127);
			this.cbxMatch.Name = "cbxMatch";
			this.cbxMatch.Size = new System.Drawing.Size(99, 21);
			this.cbxMatch.TabIndex = 3;
			this.cbxMatch.Text = "匹配但不捕获";
			this.cbxMatch.UseVisualStyleBackColor = true;
			// 
			// gbxMc
			// 
			this.gbxMc.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.gbxMc.Controls.Add(this.lblMc);
			this.gbxMc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.gbxMc.Location = new System.Drawing.Point(28, 192);
			this.gbxMc.Name = "gbxMc";
			this.gbxMc.Padding = new System.Windows.Forms.Padding(8);
			this.gbxMc.Size = new System.Drawing.Size(320, 150);
			this.gbxMc.TabIndex = 1;
			this.gbxMc.TabStop = false;
			this.gbxMc.Text = "匹配但不捕获？";
			this.gbxMc.Visible = false;
			// 
			// lblMc
			// 
			this.lblMc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMc.ForeColor = System.Drawing.Color.Gray;
			this.lblMc.Location = new System.Drawing.Point(8, 24);
			this.lblMc.Name = "lblMc";
			this.lblMc.Size = new System.Drawing.Size(304, 118);
			this.lblMc.TabIndex = 1000;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(22, 176);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(300, 30);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "-";
			this.btnSave.UseVisualStyleBackColor = true;
			// 
			// lblDesc
			// 
			this.lblDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblDesc.ForeColor = System.Drawing.Color.Blue;
			this.lblDesc.Location = new System.Drawing.Point(20, 241);
			this.lblDesc.Name = "lblDesc";
			this.lblDesc.Size = new System.Drawing.Size(310, 50);
			this.lblDesc.TabIndex = 5;
			this.lblDesc.Text = "解释：";
			this.lblDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// gbxB
			// 
			this.gbxB.Controls.Add(this.tbxCode);
			this.gbxB.Location = new System.Drawing.Point(3, 303);
			this.gbxB.Name = "gbxB";
			this.gbxB.Padding = new System.Windows.Forms.Padding(8);
			this.gbxB.Size = new System.Drawing.Size(350, 69);
			this.gbxB.TabIndex = 6;
			this.gbxB.TabStop = false;
			this.gbxB.Text = "选项代码";
			// 
			// tbxCode
			// 
			this.tbxCode.Location = new System.Drawing.Point(23, 27);
			this.tbxCode.Name = "tbxCode";
			this.tbxCode.ReadOnly = true;
			this.tbxCode.Size = new System.Drawing.Size(301, 23);
			this.tbxCode.TabIndex = 100;
			// 
			// gbxT
			// 
			this.gbxT.Controls.Add(this.pbxAdd);
			this.gbxT.Controls.Add(this.cbxConv);
			this.gbxT.Controls.Add(this.lblTip);
			this.gbxT.Controls.Add(this.pbxMc);
			this.gbxT.Controls.Add(this.btnSave);
			this.gbxT.Controls.Add(this.lblDesc);
			this.gbxT.Controls.Add(this.label2);
			this.gbxT.Controls.Add(this.tbxRegexs);
			this.gbxT.Controls.Add(this.cbxMatch);
			this.gbxT.Location = new System.Drawing.Point(3, 3);
			this.gbxT.Name = "gbxT";
			this.gbxT.Padding = new System.Windows.Forms.Padding(20, 3, 20, 3);
			this.gbxT.Size = new System.Drawing.Size(350, 294);
			this.gbxT.TabIndex = 8;
			this.gbxT.TabStop = false;
			this.gbxT.Text = "字符串或表达式";
			// 
			// pbxAdd
			// 
			this.pbxAdd.BackgroundImage = global::Tool.MainForm.Properties.Resources.add;
			this.pbxAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbxAdd.Location = new System.Drawing.Point(327, 52);
			this.pbxAdd.Name = "pbxAdd";
			this.pbxAdd.Size = new System.Drawing.Size(18, 18);
			this.pbxAdd.TabIndex = 10;
			this.pbxAdd.TabStop = false;
			// 
			// cbxConv
			// 
			this.cbxConv.AutoSize = true;
			this.cbxConv.Checked = true;
			this.cbxConv.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxConv.Location = new System.Drawing.Point(23, 127);
			this.cbxConv.Name = "cbxConv";
			this.cbxConv.Size = new System.Drawing.Size(159, 21);
			this.cbxConv.TabIndex = 8;
			this.cbxConv.Text = "字符串含元字符自动转义";
			this.cbxConv.UseVisualStyleBackColor = true;
			// 
			// lblTip
			// 
			this.lblTip.AutoSize = true;
			this.lblTip.ForeColor = System.Drawing.Color.Silver;
			this.lblTip.Location = new System.Drawing.Point(23, 34);
			this.lblTip.Name = "lblTip";
			this.lblTip.Size = new System.Drawing.Size(26, 17);
			this.lblTip.TabIndex = 7;
			this.lblTip.Text = "Tip";
			// 
			// pbxMc
			// 
			this.pbxMc.BackgroundImage = global::Tool.MainForm.Properties.Resources.yiwen;
			this.pbxMc.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbxMc.Location = new System.Drawing.Point(306, 128);
			this.pbxMc.Name = "pbxMc";
			this.pbxMc.Size = new System.Drawing.Size(18, 18);
			this.pbxMc.TabIndex = 6;
			this.pbxMc.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.Color.LightGray;
			this.label2.Location = new System.Drawing.Point(20, 211);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(303, 17);
			this.label2.TabIndex = 4;
			this.label2.Text = "-----------------------------------------------------------";
			// 
			// tbxRegexs
			// 
			this.tbxRegexs.Location = new System.Drawing.Point(23, 52);
			this.tbxRegexs.Multiline = true;
			this.tbxRegexs.Name = "tbxRegexs";
			this.tbxRegexs.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbxRegexs.Size = new System.Drawing.Size(301, 69);
			this.tbxRegexs.TabIndex = 1;
			this.tbxRegexs.WordWrap = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.gbxT);
			this.panel1.Controls.Add(this.gbxB);
			this.panel1.Location = new System.Drawing.Point(12, 41);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(356, 375);
			this.panel1.TabIndex = 9;
			// 
			// TextRuleForm
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(380, 428);
			this.Controls.Add(this.gbxMc);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Srg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "添加";
			this.gbxMc.ResumeLayout(false);
			this.gbxB.ResumeLayout(false);
			this.gbxB.PerformLayout();
			this.gbxT.ResumeLayout(false);
			this.gbxT.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxAdd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxMc)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#endregion


	}
}
