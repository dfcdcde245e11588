namespace Tool.MainForm
{
    internal partial class ClearCacheForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClearCacheForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbMsg = new System.Windows.Forms.LinkLabel();
            this.cbLogs = new System.Windows.Forms.CheckBox();
            this.BtnClear = new System.Windows.Forms.Button();
            this.cbSetting = new System.Windows.Forms.CheckBox();
            this.cbWebSite = new System.Windows.Forms.CheckBox();
            this.cbTemp = new System.Windows.Forms.CheckBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbMsg);
            this.groupBox1.Controls.Add(this.cbLogs);
            this.groupBox1.Controls.Add(this.BtnClear);
            this.groupBox1.Controls.Add(this.cbSetting);
            this.groupBox1.Controls.Add(this.cbWebSite);
            this.groupBox1.Controls.Add(this.cbTemp);
            this.groupBox1.Location = new System.Drawing.Point(11, 30);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Size = new System.Drawing.Size(274, 187);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // lbMsg
            // 
            this.lbMsg.ActiveLinkColor = System.Drawing.Color.Green;
            this.lbMsg.AutoSize = true;
            this.lbMsg.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lbMsg.ForeColor = System.Drawing.Color.Green;
            this.lbMsg.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lbMsg.LinkColor = System.Drawing.Color.Green;
            this.lbMsg.Location = new System.Drawing.Point(17, 119);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(116, 17);
            this.lbMsg.TabIndex = 6;
            this.lbMsg.TabStop = true;
            this.lbMsg.Text = "请点击下面按钮清除";
            this.lbMsg.VisitedLinkColor = System.Drawing.Color.Green;
            // 
            // cbLogs
            // 
            this.cbLogs.AutoSize = true;
            this.cbLogs.Checked = true;
            this.cbLogs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLogs.Location = new System.Drawing.Point(20, 26);
            this.cbLogs.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbLogs.Name = "cbLogs";
            this.cbLogs.Size = new System.Drawing.Size(187, 21);
            this.cbLogs.TabIndex = 5;
            this.cbLogs.Text = "清除日志文件（Logs文件夹）";
            this.cbLogs.UseVisualStyleBackColor = true;
            // 
            // BtnClear
            // 
            this.BtnClear.Location = new System.Drawing.Point(20, 137);
            this.BtnClear.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.BtnClear.Name = "BtnClear";
            this.BtnClear.Size = new System.Drawing.Size(231, 30);
            this.BtnClear.TabIndex = 3;
            this.BtnClear.Text = "清除选择项";
            this.BtnClear.UseVisualStyleBackColor = true;
            this.BtnClear.Click += new System.EventHandler(this.BtnClear_Click);
            // 
            // cbSetting
            // 
            this.cbSetting.AutoSize = true;
            this.cbSetting.Checked = true;
            this.cbSetting.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSetting.Location = new System.Drawing.Point(20, 72);
            this.cbSetting.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbSetting.Name = "cbSetting";
            this.cbSetting.Size = new System.Drawing.Size(199, 21);
            this.cbSetting.TabIndex = 2;
            this.cbSetting.Text = "清除网站配置（Setting文件夹）";
            this.cbSetting.UseVisualStyleBackColor = true;
            // 
            // cbWebSite
            // 
            this.cbWebSite.AutoSize = true;
            this.cbWebSite.ForeColor = System.Drawing.Color.Red;
            this.cbWebSite.Location = new System.Drawing.Point(20, 95);
            this.cbWebSite.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbWebSite.Name = "cbWebSite";
            this.cbWebSite.Size = new System.Drawing.Size(238, 21);
            this.cbWebSite.TabIndex = 1;
            this.cbWebSite.Text = "[慎用]清除全部网站（Website文件夹）";
            this.cbWebSite.UseVisualStyleBackColor = true;
            // 
            // cbTemp
            // 
            this.cbTemp.AutoSize = true;
            this.cbTemp.Checked = true;
            this.cbTemp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTemp.Location = new System.Drawing.Point(20, 49);
            this.cbTemp.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbTemp.Name = "cbTemp";
            this.cbTemp.Size = new System.Drawing.Size(194, 21);
            this.cbTemp.TabIndex = 0;
            this.cbTemp.Text = "清除缓存文件（Cache文件夹）";
            this.cbTemp.UseVisualStyleBackColor = true;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // ClearCacheForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 228);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Crd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "清理缓存";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbTemp;
        private System.Windows.Forms.CheckBox cbSetting;
        private System.Windows.Forms.CheckBox cbWebSite;
        private System.Windows.Forms.Button BtnClear;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.CheckBox cbLogs;
        private System.Windows.Forms.LinkLabel lbMsg;
    }
}
