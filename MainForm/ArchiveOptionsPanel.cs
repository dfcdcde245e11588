/*
 * Shows three checkboxes on one settings page and maps them to the K2, K3 and K4 flags of
 * SiteSettings. cbxAo is the master option: the constructor wires handlers so that unchecking it
 * clears cbxPg and cbxDm, and checking either of those turns it back on. InitData fills the boxes
 * from settings and SetValue writes them back. SetValue applies the same dependency, so the saved
 * flags match what the page allows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;
using Tool.Models;
using DwrUtility;

namespace Tool.MainForm
{
    /// <summary>
    /// Keeps this panel out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class ArchiveOptionsPanel : UserControl, IUserControl
    {
        private IContainer components;
        private GroupBox gb;
        private Label label21;
        private CheckBox cbxAo;
        private CheckBox cbxPg;
        private Label label1;
        private Label lblTip;
        private Label label2;
        private CheckBox cbxDm;

		string IUserControl.Name { get { return Name; } set { Name = value; } }
		
        public ArchiveOptionsPanel()
        {
            InitializeComponent();
            UiHelper.AddTip(this.Controls);
			// Runs after InitializeComponent because lblTip must already exist.
			UiHelper.Tip(lblTip);
            // Clearing cbxAo clears both dependent boxes, since they only apply with it on.
            this.cbxAo.CheckedChanged += (s, e) =>
            {
                if (!cbxAo.Checked)
                {
                    // Unchecking these two boxes raises their own handlers, but both handlers act
                    // only on a checked state, so cbxAo stays off.
                    this.cbxPg.CheckState = this.cbxDm.CheckState = CheckState.Unchecked;
                }
            };
            // Checking cbxDm turns cbxAo on. No loop follows, because CheckedChanged fires only on
            // a real change.
            this.cbxDm.CheckedChanged += (s, e) =>
            {
                if (this.cbxDm.Checked && !this.cbxAo.Checked)
                {
                    this.cbxAo.CheckState = CheckState.Checked;
                }
            };
            this.cbxPg.CheckedChanged += (s, e) =>
            {
                // Checking cbxPg forces cbxAo on as well.
                if (this.cbxPg.Checked)
                {
                    this.cbxAo.CheckState = CheckState.Checked;
                }
            };
        }

        /// <summary>
        /// cbxAo is set first. If stored K2 is false but K3 or K4 is true, the handlers then switch
        /// cbxAo back on.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m,b) =>
        {
            // The cast throws if the control passed in is not this panel, and the bool argument is
            // unused here.
            var tc = (ArchiveOptionsPanel)t;
            tc.cbxAo.Checked = m.K2;
            tc.cbxPg.Checked = m.K3;
            tc.cbxDm.Checked = m.K4;
        };

        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var tc = (ArchiveOptionsPanel)t;
            m.K2 = tc.cbxAo.Checked;
            // K3 and K4 are forced false whenever K2 is false, so saved settings keep the same
            // dependency as the checkboxes.
            m.K3 = tc.cbxPg.Checked && m.K2;
            m.K4 = tc.cbxDm.Checked && m.K2;
            // No combination of boxes is rejected, so this always returns success.
            return new ConfigResult();
        };

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are built and placed, then resumed once the group
        /// box has been added to the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb = new GroupBox();
            this.label2 = new Label();
            this.cbxDm = new CheckBox();
            this.lblTip = new Label();
            this.label1 = new Label();
            this.cbxPg = new CheckBox();
            this.cbxAo = new CheckBox();
            this.label21 = new Label();
            this.gb.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb
            // 
            this.gb.Controls.Add(this.label2);
            this.gb.Controls.Add(this.cbxDm);
            this.gb.Controls.Add(this.lblTip);
            this.gb.Controls.Add(this.label1);
            this.gb.Controls.Add(this.cbxPg);
            this.gb.Controls.Add(this.cbxAo);
            this.gb.Controls.Add(this.label21);
            this.gb.Location = new Point(3, 3);
            this.gb.Name = "gb";
            this.gb.Size = new Size(717, 135);
            this.gb.TabIndex = 0;
            this.gb.TabStop = false;
            this.gb.Text = "ARCHIVE.ORG配置";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(38, 91);
            this.label2.Name = "label2";
            this.label2.Size = new Size(53, 12);
            this.label2.TabIndex = 68;
            this.label2.Text = "二级域名";
            // 
            // cbxDm
            // 
            this.cbxDm.AutoSize = true;
            this.cbxDm.Location = new Point(97, 91);
            this.cbxDm.Name = "cbxDm";
            this.cbxDm.Size = new Size(480, 16);
            this.cbxDm.TabIndex = 67;
            this.cbxDm.Text = "主域名与二级域名都视为相同域名（http://xxx.com与http://www.xxx.com相同页面）";
            this.cbxDm.UseVisualStyleBackColor = true;
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.ForeColor = Color.Silver;
            this.lblTip.Location = new Point(187, 65);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new Size(173, 12);
            this.lblTip.TabIndex = 9;
            this.lblTip.Text = "优先级高于下载界面相同配置项";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(38, 64);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 66;
            this.label1.Text = "页面结构";
            // 
            // cbxPg
            // 
            this.cbxPg.AutoSize = true;
            this.cbxPg.Location = new Point(97, 64);
            this.cbxPg.Name = "cbxPg";
            this.cbxPg.Size = new Size(84, 16);
            this.cbxPg.TabIndex = 65;
            this.cbxPg.Text = "与原站一致";
            this.cbxPg.UseVisualStyleBackColor = true;
            // 
            // cbxAo
            // 
            this.cbxAo.AutoSize = true;
            this.cbxAo.Location = new Point(97, 37);
            this.cbxAo.Name = "cbxAo";
            this.cbxAo.Size = new Size(522, 16);
            this.cbxAo.TabIndex = 64;
            this.cbxAo.Text = "多版本时只取最新版本，按原站路径保存（保存路径自动去掉“/web/日期数字/http域名/”）";
            this.cbxAo.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new Point(38, 38);
            this.label21.Name = "label21";
            this.label21.Size = new Size(53, 12);
            this.label21.TabIndex = 63;
            this.label21.Text = "保存目录";
            // 
            // ArchiveOptionsPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.gb);
            this.Name = "ArchiveOptionsPanel";
            this.Size = new Size(723, 580);
            this.gb.ResumeLayout(false);
            this.gb.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
