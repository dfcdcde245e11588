/*
 * Shows the progress list inside a fixed-size dialog; closing the window only hides it, so the
 * same form and its progress rows survive to be shown again.
 */
using DwrUi.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 数据传输
    /// </summary>
    internal class TransferForm : BaseForm
    {
        private IContainer components;
        private Panel panel1;
        private ProgressPanel progressPanel1;

        public TransferForm()
        {
            this.InitializeComponent();
         
        }

        /// <summary>
        /// Cancelling the close keeps this form and its ProgressPanel alive, so the SetValue
        /// handler that panel installed still points at live rows.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            Hide();
            e.Cancel = true;
            base.OnClosing(e);
        }
        /// <summary>
        /// Every key goes through UiHelper.Esc, and its result decides whether the key counts as
        /// handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TransferForm));
            this.panel1 = new Panel();
            this.progressPanel1 = new ProgressPanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(27, 123, 210);
            this.panel1.Controls.Add(this.progressPanel1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(2, 0, 2, 2);
            this.panel1.Size = new Size(900, 650);
            this.panel1.TabIndex = 0;
            // 
            // progressPanel1
            // 
            this.progressPanel1.BackColor = Color.White;
            this.progressPanel1.Dock = DockStyle.Fill;
            this.progressPanel1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.progressPanel1.Location = new Point(2, 0);
            this.progressPanel1.Margin = new Padding(3, 4, 3, 4);
            this.progressPanel1.Name = "progressPanel1";
            this.progressPanel1.Padding = new Padding(8);
            this.progressPanel1.Size = new Size(896, 648);
            this.progressPanel1.TabIndex = 0;
            // 
            // TransferForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(900, 680);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferForm";
            this.Padding = new Padding(0, 30, 0, 0);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "数据传输";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
