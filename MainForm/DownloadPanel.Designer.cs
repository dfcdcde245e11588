using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using System.Windows.Forms;
using DwrUi.Controls;

namespace Tool.MainForm
{
    partial class DownloadPanel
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
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            cbFt = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            cbTo = new System.Windows.Forms.ComboBox();
            tbUrl = new LineTextBox();
            btnFoeld = new System.Windows.Forms.Button();
            txtPath = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            cbSimulation = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            tbUserAgent = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            tbCookie = new System.Windows.Forms.TextBox();
            btnDl = new System.Windows.Forms.Button();
            Bgw = new System.ComponentModel.BackgroundWorker();
            txtMsg = new System.Windows.Forms.TextBox();
            gbd = new System.Windows.Forms.GroupBox();
            lbTime = new System.Windows.Forms.Label();
            pgb1 = new System.Windows.Forms.ProgressBar();
            bntBack = new System.Windows.Forms.Button();
            groupBox2 = new System.Windows.Forms.GroupBox();
            btnCu = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            groupBox3.SuspendLayout();
            gbd.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(groupBox3);
            groupBox1.Controls.Add(tbUrl);
            groupBox1.Controls.Add(btnFoeld);
            groupBox1.Controls.Add(txtPath);
            groupBox1.Controls.Add(label9);
            groupBox1.Location = new System.Drawing.Point(11, 11);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(996, 368);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "批量文件下载";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(cbFt);
            groupBox3.Controls.Add(label4);
            groupBox3.Controls.Add(label1);
            groupBox3.Controls.Add(label2);
            groupBox3.Controls.Add(cbTo);
            groupBox3.Location = new System.Drawing.Point(767, 27);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(201, 319);
            groupBox3.TabIndex = 158;
            groupBox3.TabStop = false;
            // 
            // cbFt
            // 
            cbFt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbFt.FormattingEnabled = true;
            cbFt.Location = new System.Drawing.Point(69, 25);
            cbFt.Name = "cbFt";
            cbFt.Size = new System.Drawing.Size(110, 25);
            cbFt.TabIndex = 158;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(10, 28);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(56, 17);
            label4.TabIndex = 157;
            label4.Text = "文件结构";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 58);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(56, 17);
            label1.TabIndex = 99;
            label1.Text = "下载超时";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(162, 58);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(20, 17);
            label2.TabIndex = 121;
            label2.Text = "秒";
            // 
            // cbTo
            // 
            cbTo.FormattingEnabled = true;
            cbTo.Location = new System.Drawing.Point(69, 55);
            cbTo.Name = "cbTo";
            cbTo.Size = new System.Drawing.Size(87, 25);
            cbTo.TabIndex = 70;
            // 
            // tbUrl
            // 
            tbUrl.BorderColor = System.Drawing.Color.FromArgb(200, 200, 200);
            tbUrl.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
            tbUrl.HotColor = System.Drawing.Color.FromArgb(170, 185, 205);
            tbUrl.Lines = new string[0];
            tbUrl.Location = new System.Drawing.Point(28, 35);
            tbUrl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            tbUrl.Msg = "";
            tbUrl.MsgForeColor = System.Drawing.Color.FromArgb(255, 192, 128);
            tbUrl.Name = "tbUrl";
            tbUrl.Padding = new System.Windows.Forms.Padding(1);
            tbUrl.ReadOnly = true;
            tbUrl.Size = new System.Drawing.Size(733, 280);
            tbUrl.TabIndex = 156;
            tbUrl.Title = "网址列表";
            tbUrl.WordWrap = true;
            // 
            // btnFoeld
            // 
            btnFoeld.Location = new System.Drawing.Point(681, 322);
            btnFoeld.Name = "btnFoeld";
            btnFoeld.Size = new System.Drawing.Size(80, 25);
            btnFoeld.TabIndex = 20;
            btnFoeld.Text = "选择文件夹";
            btnFoeld.UseVisualStyleBackColor = true;
            // 
            // txtPath
            // 
            txtPath.Location = new System.Drawing.Point(102, 323);
            txtPath.Name = "txtPath";
            txtPath.Size = new System.Drawing.Size(573, 23);
            txtPath.TabIndex = 10;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(26, 326);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(56, 17);
            label9.TabIndex = 154;
            label9.Text = "保存地址";
            // 
            // cbSimulation
            // 
            cbSimulation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbSimulation.FormattingEnabled = true;
            cbSimulation.Location = new System.Drawing.Point(754, 53);
            cbSimulation.Name = "cbSimulation";
            cbSimulation.Size = new System.Drawing.Size(214, 25);
            cbSimulation.TabIndex = 140;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(26, 56);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(69, 17);
            label5.TabIndex = 10;
            label5.Text = "UserAgent";
            // 
            // tbUserAgent
            // 
            tbUserAgent.Location = new System.Drawing.Point(102, 53);
            tbUserAgent.Name = "tbUserAgent";
            tbUserAgent.Size = new System.Drawing.Size(646, 23);
            tbUserAgent.TabIndex = 150;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(26, 25);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(49, 17);
            label3.TabIndex = 5;
            label3.Text = "Cookie";
            // 
            // tbCookie
            // 
            tbCookie.Location = new System.Drawing.Point(102, 22);
            tbCookie.Name = "tbCookie";
            tbCookie.Size = new System.Drawing.Size(646, 23);
            tbCookie.TabIndex = 130;
            // 
            // btnDl
            // 
            btnDl.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
            btnDl.Location = new System.Drawing.Point(818, 17);
            btnDl.Name = "btnDl";
            btnDl.Size = new System.Drawing.Size(150, 30);
            btnDl.TabIndex = 170;
            btnDl.Text = "开始下载";
            btnDl.UseVisualStyleBackColor = true;
            // 
            // Bgw
            // 
            Bgw.WorkerReportsProgress = true;
            Bgw.DoWork += Bgw_DoWork;
            Bgw.ProgressChanged += Bgw_ProgressChanged;
            Bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
            // 
            // txtMsg
            // 
            txtMsg.Location = new System.Drawing.Point(28, 50);
            txtMsg.Multiline = true;
            txtMsg.Name = "txtMsg";
            txtMsg.ReadOnly = true;
            txtMsg.Size = new System.Drawing.Size(940, 60);
            txtMsg.TabIndex = 1;
            // 
            // gbd
            // 
            gbd.Controls.Add(lbTime);
            gbd.Controls.Add(pgb1);
            gbd.Controls.Add(bntBack);
            gbd.Controls.Add(btnDl);
            gbd.Controls.Add(txtMsg);
            gbd.Location = new System.Drawing.Point(11, 479);
            gbd.Name = "gbd";
            gbd.Size = new System.Drawing.Size(996, 144);
            gbd.TabIndex = 2;
            gbd.TabStop = false;
            // 
            // lbTime
            // 
            lbTime.AutoSize = true;
            lbTime.Location = new System.Drawing.Point(473, 27);
            lbTime.Name = "lbTime";
            lbTime.Size = new System.Drawing.Size(56, 17);
            lbTime.TabIndex = 4;
            lbTime.Text = "00:00:00";
            // 
            // pgb1
            // 
            pgb1.Location = new System.Drawing.Point(28, 116);
            pgb1.Name = "pgb1";
            pgb1.Size = new System.Drawing.Size(940, 15);
            pgb1.TabIndex = 3;
            // 
            // bntBack
            // 
            bntBack.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
            bntBack.Location = new System.Drawing.Point(27, 17);
            bntBack.Name = "bntBack";
            bntBack.Size = new System.Drawing.Size(150, 30);
            bntBack.TabIndex = 160;
            bntBack.Text = "返回上一步";
            bntBack.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnCu);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(tbCookie);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(tbUserAgent);
            groupBox2.Controls.Add(cbSimulation);
            groupBox2.Location = new System.Drawing.Point(11, 385);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(996, 88);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            // 
            // btnCu
            // 
            btnCu.Location = new System.Drawing.Point(754, 22);
            btnCu.Name = "btnCu";
            btnCu.Size = new System.Drawing.Size(214, 25);
            btnCu.TabIndex = 120;
            btnCu.Text = "从浏览器中获取Cookie和UserAgent";
            btnCu.UseVisualStyleBackColor = true;
            // 
            // DownloadPanel
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(groupBox2);
            Controls.Add(gbd);
            Controls.Add(groupBox1);
            Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
            Name = "Sfb";
            Padding = new System.Windows.Forms.Padding(8);
            Size = new System.Drawing.Size(1018, 634);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            gbd.ResumeLayout(false);
            gbd.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbCookie;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbUserAgent;
        private System.Windows.Forms.Button btnDl;
        private System.ComponentModel.BackgroundWorker Bgw;
        private System.Windows.Forms.TextBox txtMsg;
        private System.Windows.Forms.GroupBox gbd;
        private System.Windows.Forms.Button bntBack;
        private System.Windows.Forms.ComboBox cbSimulation;
        private System.Windows.Forms.ProgressBar pgb1;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbTo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnCu;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnFoeld;

        private static ElapsedTimer Tm { get; set; }
        private LineTextBox tbUrl;
        private static readonly BatchResultStore<Res> DaRes = new BatchResultStore<Res>();
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbFt;
    }
}
