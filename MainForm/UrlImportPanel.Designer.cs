using Tool.Common;
using Tool.DataAccess;
using Tool.Handler;
using Tool.Models;
using System.Drawing;
using System.Windows.Forms;
using DwrUi.Controls;

namespace Tool.MainForm
{
    partial class UrlImportPanel
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            tbUrls = new LineTextBox();
            btnClearTxt = new Button();
            linkLabel1 = new LinkLabel();
            btnStart = new Button();
            btnImport = new Button();
            label1 = new Label();
            openFileDialog1 = new OpenFileDialog();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tbUrls);
            groupBox1.Controls.Add(btnClearTxt);
            groupBox1.Controls.Add(linkLabel1);
            groupBox1.Controls.Add(btnStart);
            groupBox1.Controls.Add(btnImport);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(11, 11);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(996, 612);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "批量文件下载";
            // 
            // tbUrls
            // 
            tbUrls.BorderColor = Color.FromArgb(200, 200, 200);
            tbUrls.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            tbUrls.HotColor = Color.FromArgb(170, 185, 205);
            tbUrls.Lines = new string[0];
            tbUrls.Location = new Point(27, 70);
            tbUrls.Margin = new Padding(3, 4, 3, 4);
            tbUrls.Msg = "";
            tbUrls.MsgForeColor = Color.FromArgb(255, 192, 128);
            tbUrls.Name = "tbUrls";
            tbUrls.Padding = new Padding(1);
            tbUrls.ReadOnly = false;
            tbUrls.Size = new Size(942, 456);
            tbUrls.TabIndex = 41;
            tbUrls.Title = "网址列表";
            tbUrls.WordWrap = true;
            // 
            // btnClearTxt
            // 
            btnClearTxt.ForeColor = Color.Gray;
            btnClearTxt.Location = new Point(788, 40);
            btnClearTxt.Name = "btnClearTxt";
            btnClearTxt.Size = new Size(75, 23);
            btnClearTxt.TabIndex = 5;
            btnClearTxt.Text = "清空网址";
            btnClearTxt.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            linkLabel1.ActiveLinkColor = Color.Gray;
            linkLabel1.AutoSize = true;
            linkLabel1.Cursor = Cursors.Default;
            linkLabel1.LinkBehavior = LinkBehavior.NeverUnderline;
            linkLabel1.LinkColor = Color.DarkGray;
            linkLabel1.Location = new Point(138, 45);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new Size(104, 17);
            linkLabel1.TabIndex = 4;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "每行输入一条网址";
            linkLabel1.VisitedLinkColor = Color.DarkGray;
            // 
            // btnStart
            // 
            btnStart.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            btnStart.Location = new Point(27, 533);
            btnStart.Name = "btnStart";
            btnStart.Size = new Size(942, 50);
            btnStart.TabIndex = 40;
            btnStart.Text = "-";
            btnStart.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            btnImport.ForeColor = Color.DimGray;
            btnImport.Location = new Point(869, 40);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(100, 23);
            btnImport.TabIndex = 10;
            btnImport.Text = "从txt文件导入";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += btnImport_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            label1.Location = new Point(23, 37);
            label1.Name = "label1";
            label1.Size = new Size(82, 24);
            label1.TabIndex = 0;
            label1.Text = "输入网址";
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileName = "openFileDialog1";
            openFileDialog1.Filter = "(*.txt)|*.*";
            // 
            // UrlImportPanel
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(groupBox1);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            Name = "Fbh";
            Padding = new Padding(8);
            Size = new Size(1018, 634);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Button btnImport;
        private Button btnStart;
        private LinkLabel linkLabel1;
        private Button btnClearTxt;
        internal LineTextBox tbUrls;
    }
}
