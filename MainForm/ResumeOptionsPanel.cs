/*
 * A settings page with one checkbox bound to the O1 flag of SiteSettings, plus a second group box
 * that holds a fixed multi-line help label. InitData loads O1 into the checkbox and SetValue
 * stores it back. Both cast the IUserControl argument to this panel and throw if given any other
 * control.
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
    [ToolboxItem(false)]
    internal class ResumeOptionsPanel : UserControl, IUserControl
    {
        private IContainer components;
        private GroupBox groupBox1;
        private CheckBox cbxDecode;
        private GroupBox groupBox2;
        private Label label2;

        /// <summary>
        /// The interface's Name maps straight onto the control's own Name.
        /// </summary>
        string IUserControl.Name { get { return Name; } set { Name = value; } }

        public ResumeOptionsPanel()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since it works on the controls that call
            // creates.
            UiHelper.AddTip(this.Controls);

        }
        /// <summary>
        /// Loads the checkbox from settings; the bool argument is unused here.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m,b) =>
        {
            // Setting Checked to its current value raises no CheckedChanged event.
            var tc = (ResumeOptionsPanel)t;
            tc.cbxDecode.Checked = m.O1;
        };

        /// <summary>
        /// Writes the checkbox back. This page has nothing to validate, so it always succeeds.
        /// </summary>
        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var tc = (ResumeOptionsPanel)t;
            m.O1 = tc.cbxDecode.Checked;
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
        /// Both group boxes are added to the panel, and each resumes layout after its children are
        /// placed. The text of label2 uses \r\n pairs for its line breaks.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.cbxDecode = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.label2 = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxDecode);
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(717, 81);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "断点续下";
            // 
            // cbxDecode
            // 
            this.cbxDecode.AutoSize = true;
            this.cbxDecode.Location = new Point(52, 35);
            this.cbxDecode.Name = "cbxDecode";
            this.cbxDecode.Size = new Size(96, 16);
            this.cbxDecode.TabIndex = 64;
            this.cbxDecode.Text = "开启断点续下";
            this.cbxDecode.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new Point(4, 91);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(716, 236);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "温馨提示";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.ForeColor = Color.Gray;
            this.label2.Location = new Point(49, 39);
            this.label2.Name = "label2";
            this.label2.Size = new Size(579, 153);
            this.label2.TabIndex = 1;
            this.label2.Text = "1、本选项针对大数据量，小数据量不用开启。\r\n\r\n2、下载到一半时才勾选这选项会不会生效，回答是生效的，只要在下次启动前勾选都生效。\r\n\r\n3、网址及配置不改变的情况下，再次启动下载会快速载入上次断点下载的位置。\r\n\r\n4、修改配置可能不会接上上次断点下载的位置。\r\n\r\n5、如果断点进度到已生成文件结构，再修改文件结构则不会生效，需要取消断点续下然后重启下载才生效。";
            // 
            // ResumeOptionsPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ResumeOptionsPanel";
            this.Size = new Size(723, 580);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
