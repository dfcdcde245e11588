/*
 * A settings page with one checkbox bound to the U1 flag of SiteSettings. InitData copies U1 into
 * the box and SetValue copies the box back. Both cast the IUserControl they receive to this panel,
 * so they work only when handed an instance of it.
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
    internal class ModifyFileOptionsPanel : UserControl, IUserControl
    {
        private IContainer components;
        private GroupBox gbx;
        private CheckBox cbxFm;

        /// <summary>
        /// Routes the interface's Name to the control's own Name, so both read and write the same
        /// value.
        /// </summary>
        string IUserControl.Name { get { return Name; } set { Name = value; } }

        public ModifyFileOptionsPanel()
        {
            InitializeComponent();
            // Must follow InitializeComponent so the tips attach to existing controls.
            UiHelper.AddTip(this.Controls);
        }
        /// <summary>
        /// Loads the checkbox from settings; the bool argument is unused here.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m,b) =>
        {
            // The cast throws InvalidCastException for any other control type.
            var tc = (ModifyFileOptionsPanel)t;
            tc.cbxFm.Checked = m.U1;
        };

        /// <summary>
        /// Writes the checkbox back. A single checkbox has nothing to validate, so this always
        /// succeeds.
        /// </summary>
        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var tc = (ModifyFileOptionsPanel)t;
            m.U1 = tc.cbxFm.Checked;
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
        /// Layout is suspended while the group box and checkbox are set up, then resumed after the
        /// group box is added to the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbx = new GroupBox();
            this.cbxFm = new CheckBox();
            this.gbx.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbx
            // 
            this.gbx.Controls.Add(this.cbxFm);
            this.gbx.Location = new Point(3, 3);
            this.gbx.Name = "gbx";
            this.gbx.Size = new Size(717, 84);
            this.gbx.TabIndex = 0;
            this.gbx.TabStop = false;
            this.gbx.Text = "修改文件";
            // 
            // cbxFm
            // 
            this.cbxFm.AutoSize = true;
            this.cbxFm.Location = new Point(41, 35);
            this.cbxFm.Name = "cbxFm";
            this.cbxFm.Size = new Size(390, 16);
            this.cbxFm.TabIndex = 64;
            this.cbxFm.Text = "修改文件md5值（本地文件与原站文件有差异，影响范围：所有文件）";
            this.cbxFm.UseVisualStyleBackColor = true;
            // 
            // ModifyFileOptionsPanel
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.gbx);
            this.Name = "ModifyFileOptionsPanel";
            this.Size = new Size(723, 580);
            this.gbx.ResumeLayout(false);
            this.gbx.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
