using DwrUi.Controls;
using DwrUi.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 添加常用正则
    /// </summary>
    internal class CommonRegexForm : BaseForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// btnSave is the form's AcceptButton, so pressing Enter on the form triggers its click.
        /// </summary>
        internal System.Windows.Forms.Button btnSave;
        internal System.Windows.Forms.Label lblMs;
        internal System.Windows.Forms.GroupBox groupBox6;
        /// <summary>
        /// The box is read-only; the hint under it says a shown pattern used on its own needs ^
        /// added before and $ after.
        /// </summary>
        internal System.Windows.Forms.TextBox tbxCode;
        internal System.Windows.Forms.GroupBox gbx;
        internal System.Windows.Forms.Label label2;
        /// <summary>
        /// Tab indexes group the buttons by column in tens (10–13, 30–32, 40–42, 60–62, 71–72,
        /// 80–81), which is neither the creation order nor the order of Options.
        /// </summary>
        internal System.Windows.Forms.RadioButton rbnUrl;
        internal System.Windows.Forms.RadioButton rbnEmail;
        internal System.Windows.Forms.RadioButton rbnIdCard;
        internal System.Windows.Forms.RadioButton rbnIp;
        internal System.Windows.Forms.RadioButton rbnZipcode;
        internal System.Windows.Forms.RadioButton rbnQq;
        internal System.Windows.Forms.RadioButton rbnMobile;
        internal System.Windows.Forms.RadioButton rbnTel;
        internal System.Windows.Forms.RadioButton rbnDate;
        internal System.Windows.Forms.RadioButton rbnUserName;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.RadioButton rbnChn;
        internal System.Windows.Forms.RadioButton rbnDbc;
        internal System.Windows.Forms.RadioButton rbnFloat2;
        internal System.Windows.Forms.RadioButton rbnFloat1;
        internal System.Windows.Forms.RadioButton rbnInt3;
        internal System.Windows.Forms.RadioButton rbnInt2;
        internal System.Windows.Forms.RadioButton rbnInt1;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// 数据对象
        /// </summary>
        internal RuleEditArgs Md { get; set; }

        /// <summary>
        /// 表达式集合
        /// </summary>
        internal List<ContentItem> Options = new List<ContentItem>();

        /// <summary>
        /// 默认构造
        /// </summary>
        public CommonRegexForm(RuleEditArgs md)
        {
            // A null model returns before InitializeComponent, so the form has no controls and
            // every rbn field stays null.
            if (md == null) return;

            Md = md;

            // Controls must exist before the list below reads their Name and Text.
            InitializeComponent();

            // The field initializer already gives an empty list, so this only matters if the
            // constructor body runs against a filled list.
            Options.Clear();

            // Each entry pairs a radio button's Name and caption with its pattern, so a renamed
            // button or changed caption changes the entry. List order differs from the tab order
            // of the buttons.
            Options.AddRange(new ContentItem[]
                {
                    new ContentItem(rbnQq.Name, rbnQq.Text, CommonRegexPatterns.QqNumber),
                    new ContentItem(rbnIdCard.Name, rbnIdCard.Text, CommonRegexPatterns.IdCardNumber),
                    new ContentItem(rbnMobile.Name, rbnMobile.Text, CommonRegexPatterns.MobileNumber),
                    new ContentItem(rbnTel.Name, rbnTel.Text, CommonRegexPatterns.PhoneNumber),
                    new ContentItem(rbnUrl.Name, rbnUrl.Text, CommonRegexPatterns.Url),
                    new ContentItem(rbnIp.Name, rbnIp.Text, CommonRegexPatterns.IpAddress),
                    new ContentItem(rbnEmail.Name, rbnEmail.Text, CommonRegexPatterns.Email),
                    new ContentItem(rbnUserName.Name, rbnUserName.Text, CommonRegexPatterns.UserName),
                    new ContentItem(rbnZipcode.Name, rbnZipcode.Text, CommonRegexPatterns.PostCode),
                    new ContentItem(rbnDate.Name, rbnDate.Text, CommonRegexPatterns.Date),
                    new ContentItem(rbnInt1.Name, rbnInt1.Text, CommonRegexPatterns.Integer),
                    new ContentItem(rbnInt2.Name, rbnInt2.Text, CommonRegexPatterns.PositiveInteger),
                    new ContentItem(rbnInt3.Name, rbnInt3.Text, CommonRegexPatterns.NegativeInteger),
                    new ContentItem(rbnFloat1.Name, rbnFloat1.Text, CommonRegexPatterns.PositiveFloat),
                    new ContentItem(rbnFloat2.Name, rbnFloat2.Text, CommonRegexPatterns.NegativeFloat),
                    new ContentItem(rbnChn.Name, rbnChn.Text, CommonRegexPatterns.ChineseChar),
                    new ContentItem(rbnDbc.Name, rbnDbc.Text, CommonRegexPatterns.DoubleByteChar),
                }
            );

            // Runs last, after the controls and the pattern list are both in place.
            CommonRegexSetup.Init(this);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Key handling is handed to UiHelper.Esc, whose result decides whether the key counts as
            // handled.
            return UiHelper.Esc(this, msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true; base.Dispose runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on both group boxes and the form while controls are added, then
        /// resumed inner boxes first. AutoScaleMode is None and the font is sized in pixels, so the
        /// fixed coordinates do not scale with system DPI. The form's Name is set to "Urg", not the
        /// class name, so any lookup by Name must use that value.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonRegexForm));
            this.btnSave = new System.Windows.Forms.Button();
            this.lblMs = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxCode = new System.Windows.Forms.TextBox();
            this.gbx = new System.Windows.Forms.GroupBox();
            this.rbnFloat2 = new System.Windows.Forms.RadioButton();
            this.rbnFloat1 = new System.Windows.Forms.RadioButton();
            this.rbnInt3 = new System.Windows.Forms.RadioButton();
            this.rbnInt2 = new System.Windows.Forms.RadioButton();
            this.rbnInt1 = new System.Windows.Forms.RadioButton();
            this.rbnDbc = new System.Windows.Forms.RadioButton();
            this.rbnChn = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbnUserName = new System.Windows.Forms.RadioButton();
            this.rbnDate = new System.Windows.Forms.RadioButton();
            this.rbnTel = new System.Windows.Forms.RadioButton();
            this.rbnIdCard = new System.Windows.Forms.RadioButton();
            this.rbnIp = new System.Windows.Forms.RadioButton();
            this.rbnZipcode = new System.Windows.Forms.RadioButton();
            this.rbnQq = new System.Windows.Forms.RadioButton();
            this.rbnMobile = new System.Windows.Forms.RadioButton();
            this.rbnUrl = new System.Windows.Forms.RadioButton();
            this.rbnEmail = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox6.SuspendLayout();
            this.gbx.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(23, 237);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(300, 30);
            this.btnSave.TabIndex = 100;
            this.btnSave.Text = "-";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // lblMs
            // 
            this.lblMs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMs.ForeColor = System.Drawing.Color.Blue;
            this.lblMs.Location = new System.Drawing.Point(20, 294);
            this.lblMs.Name = "lblMs";
            this.lblMs.Size = new System.Drawing.Size(305, 50);
            this.lblMs.TabIndex = 5;
            this.lblMs.Text = "解释：";
            this.lblMs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.tbxCode);
            this.groupBox6.Location = new System.Drawing.Point(12, 396);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(8);
            this.groupBox6.Size = new System.Drawing.Size(345, 85);
            this.groupBox6.TabIndex = 6;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "选项代码";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.Location = new System.Drawing.Point(24, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(300, 17);
            this.label3.TabIndex = 201;
            this.label3.Text = "提示：单独使用此代码，需在代码前添加^代码后添加$";
            // 
            // tbxCode
            // 
            this.tbxCode.Location = new System.Drawing.Point(23, 27);
            this.tbxCode.Name = "tbxCode";
            this.tbxCode.ReadOnly = true;
            this.tbxCode.Size = new System.Drawing.Size(301, 23);
            this.tbxCode.TabIndex = 200;
            // 
            // gbx
            // 
            this.gbx.Controls.Add(this.rbnFloat2);
            this.gbx.Controls.Add(this.rbnFloat1);
            this.gbx.Controls.Add(this.rbnInt3);
            this.gbx.Controls.Add(this.rbnInt2);
            this.gbx.Controls.Add(this.rbnInt1);
            this.gbx.Controls.Add(this.rbnDbc);
            this.gbx.Controls.Add(this.rbnChn);
            this.gbx.Controls.Add(this.label1);
            this.gbx.Controls.Add(this.rbnUserName);
            this.gbx.Controls.Add(this.rbnDate);
            this.gbx.Controls.Add(this.rbnTel);
            this.gbx.Controls.Add(this.rbnIdCard);
            this.gbx.Controls.Add(this.rbnIp);
            this.gbx.Controls.Add(this.rbnZipcode);
            this.gbx.Controls.Add(this.rbnQq);
            this.gbx.Controls.Add(this.rbnMobile);
            this.gbx.Controls.Add(this.rbnUrl);
            this.gbx.Controls.Add(this.rbnEmail);
            this.gbx.Controls.Add(this.btnSave);
            this.gbx.Controls.Add(this.lblMs);
            this.gbx.Controls.Add(this.label2);
            this.gbx.Location = new System.Drawing.Point(12, 43);
            this.gbx.Name = "gbx";
            this.gbx.Padding = new System.Windows.Forms.Padding(20, 3, 20, 3);
            this.gbx.Size = new System.Drawing.Size(345, 347);
            this.gbx.TabIndex = 8;
            this.gbx.TabStop = false;
            this.gbx.Text = "常用正则表达式";
            // 
            // rbnFloat2
            // 
            this.rbnFloat2.AutoSize = true;
            this.rbnFloat2.Location = new System.Drawing.Point(130, 175);
            this.rbnFloat2.Name = "rbnFloat2";
            this.rbnFloat2.Size = new System.Drawing.Size(74, 21);
            this.rbnFloat2.TabIndex = 72;
            this.rbnFloat2.TabStop = true;
            this.rbnFloat2.Text = "负浮点数";
            this.rbnFloat2.UseVisualStyleBackColor = true;
            // 
            // rbnFloat1
            // 
            this.rbnFloat1.AutoSize = true;
            this.rbnFloat1.Location = new System.Drawing.Point(130, 148);
            this.rbnFloat1.Name = "rbnFloat1";
            this.rbnFloat1.Size = new System.Drawing.Size(74, 21);
            this.rbnFloat1.TabIndex = 71;
            this.rbnFloat1.TabStop = true;
            this.rbnFloat1.Text = "正浮点数";
            this.rbnFloat1.UseVisualStyleBackColor = true;
            // 
            // rbnInt3
            // 
            this.rbnInt3.AutoSize = true;
            this.rbnInt3.Location = new System.Drawing.Point(23, 202);
            this.rbnInt3.Name = "rbnInt3";
            this.rbnInt3.Size = new System.Drawing.Size(62, 21);
            this.rbnInt3.TabIndex = 62;
            this.rbnInt3.TabStop = true;
            this.rbnInt3.Text = "负整数";
            this.rbnInt3.UseVisualStyleBackColor = true;
            // 
            // rbnInt2
            // 
            this.rbnInt2.AutoSize = true;
            this.rbnInt2.Location = new System.Drawing.Point(23, 175);
            this.rbnInt2.Name = "rbnInt2";
            this.rbnInt2.Size = new System.Drawing.Size(62, 21);
            this.rbnInt2.TabIndex = 61;
            this.rbnInt2.TabStop = true;
            this.rbnInt2.Text = "正整数";
            this.rbnInt2.UseVisualStyleBackColor = true;
            // 
            // rbnInt1
            // 
            this.rbnInt1.AutoSize = true;
            this.rbnInt1.Location = new System.Drawing.Point(23, 148);
            this.rbnInt1.Name = "rbnInt1";
            this.rbnInt1.Size = new System.Drawing.Size(50, 21);
            this.rbnInt1.TabIndex = 60;
            this.rbnInt1.TabStop = true;
            this.rbnInt1.Text = "整数";
            this.rbnInt1.UseVisualStyleBackColor = true;
            // 
            // rbnDbc
            // 
            this.rbnDbc.AutoSize = true;
            this.rbnDbc.Location = new System.Drawing.Point(239, 175);
            this.rbnDbc.Name = "rbnDbc";
            this.rbnDbc.Size = new System.Drawing.Size(86, 21);
            this.rbnDbc.TabIndex = 81;
            this.rbnDbc.TabStop = true;
            this.rbnDbc.Text = "双字节字符";
            this.rbnDbc.UseVisualStyleBackColor = true;
            // 
            // rbnChn
            // 
            this.rbnChn.AutoSize = true;
            this.rbnChn.Location = new System.Drawing.Point(238, 148);
            this.rbnChn.Name = "rbnChn";
            this.rbnChn.Size = new System.Drawing.Size(74, 21);
            this.rbnChn.TabIndex = 80;
            this.rbnChn.TabStop = true;
            this.rbnChn.Text = "中文字符";
            this.rbnChn.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.LightGray;
            this.label1.Location = new System.Drawing.Point(21, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(303, 17);
            this.label1.TabIndex = 101;
            this.label1.Text = "-----------------------------------------------------------";
            // 
            // rbnUserName
            // 
            this.rbnUserName.AutoSize = true;
            this.rbnUserName.Location = new System.Drawing.Point(238, 23);
            this.rbnUserName.Name = "rbnUserName";
            this.rbnUserName.Size = new System.Drawing.Size(62, 21);
            this.rbnUserName.TabIndex = 40;
            this.rbnUserName.TabStop = true;
            this.rbnUserName.Text = "用户名";
            this.rbnUserName.UseVisualStyleBackColor = true;
            // 
            // rbnDate
            // 
            this.rbnDate.AutoSize = true;
            this.rbnDate.Location = new System.Drawing.Point(238, 77);
            this.rbnDate.Name = "rbnDate";
            this.rbnDate.Size = new System.Drawing.Size(74, 21);
            this.rbnDate.TabIndex = 42;
            this.rbnDate.TabStop = true;
            this.rbnDate.Text = "日期格式";
            this.rbnDate.UseVisualStyleBackColor = true;
            // 
            // rbnTel
            // 
            this.rbnTel.AutoSize = true;
            this.rbnTel.Location = new System.Drawing.Point(23, 104);
            this.rbnTel.Name = "rbnTel";
            this.rbnTel.Size = new System.Drawing.Size(98, 21);
            this.rbnTel.TabIndex = 13;
            this.rbnTel.TabStop = true;
            this.rbnTel.Text = "国内固话号码";
            this.rbnTel.UseVisualStyleBackColor = true;
            // 
            // rbnIdCard
            // 
            this.rbnIdCard.AutoSize = true;
            this.rbnIdCard.Location = new System.Drawing.Point(23, 50);
            this.rbnIdCard.Name = "rbnIdCard";
            this.rbnIdCard.Size = new System.Drawing.Size(74, 21);
            this.rbnIdCard.TabIndex = 11;
            this.rbnIdCard.TabStop = true;
            this.rbnIdCard.Text = "身份证号";
            this.rbnIdCard.UseVisualStyleBackColor = true;
            // 
            // rbnIp
            // 
            this.rbnIp.AutoSize = true;
            this.rbnIp.Location = new System.Drawing.Point(130, 50);
            this.rbnIp.Name = "rbnIp";
            this.rbnIp.Size = new System.Drawing.Size(61, 21);
            this.rbnIp.TabIndex = 31;
            this.rbnIp.TabStop = true;
            this.rbnIp.Text = "IP地址";
            this.rbnIp.UseVisualStyleBackColor = true;
            // 
            // rbnZipcode
            // 
            this.rbnZipcode.AutoSize = true;
            this.rbnZipcode.Location = new System.Drawing.Point(238, 50);
            this.rbnZipcode.Name = "rbnZipcode";
            this.rbnZipcode.Size = new System.Drawing.Size(74, 21);
            this.rbnZipcode.TabIndex = 41;
            this.rbnZipcode.TabStop = true;
            this.rbnZipcode.Text = "邮政编码";
            this.rbnZipcode.UseVisualStyleBackColor = true;
            // 
            // rbnQq
            // 
            this.rbnQq.AutoSize = true;
            this.rbnQq.Location = new System.Drawing.Point(23, 23);
            this.rbnQq.Name = "rbnQq";
            this.rbnQq.Size = new System.Drawing.Size(82, 21);
            this.rbnQq.TabIndex = 10;
            this.rbnQq.TabStop = true;
            this.rbnQq.Text = "腾讯QQ号";
            this.rbnQq.UseVisualStyleBackColor = true;
            // 
            // rbnMobile
            // 
            this.rbnMobile.AutoSize = true;
            this.rbnMobile.Location = new System.Drawing.Point(23, 77);
            this.rbnMobile.Name = "rbnMobile";
            this.rbnMobile.Size = new System.Drawing.Size(98, 21);
            this.rbnMobile.TabIndex = 12;
            this.rbnMobile.TabStop = true;
            this.rbnMobile.Text = "国内手机号码";
            this.rbnMobile.UseVisualStyleBackColor = true;
            // 
            // rbnUrl
            // 
            this.rbnUrl.AutoSize = true;
            this.rbnUrl.Location = new System.Drawing.Point(130, 23);
            this.rbnUrl.Name = "rbnUrl";
            this.rbnUrl.Size = new System.Drawing.Size(73, 21);
            this.rbnUrl.TabIndex = 30;
            this.rbnUrl.TabStop = true;
            this.rbnUrl.Text = "网址URL";
            this.rbnUrl.UseVisualStyleBackColor = true;
            // 
            // rbnEmail
            // 
            this.rbnEmail.AutoSize = true;
            this.rbnEmail.Location = new System.Drawing.Point(130, 77);
            this.rbnEmail.Name = "rbnEmail";
            this.rbnEmail.Size = new System.Drawing.Size(81, 21);
            this.rbnEmail.TabIndex = 32;
            this.rbnEmail.TabStop = true;
            this.rbnEmail.Text = "Email地址";
            this.rbnEmail.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.LightGray;
            this.label2.Location = new System.Drawing.Point(21, 272);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(303, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "-----------------------------------------------------------";
            // 
            // CommonRegexForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(369, 493);
            this.Controls.Add(this.gbx);
            this.Controls.Add(this.groupBox6);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Urg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "添加";
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbx.ResumeLayout(false);
            this.gbx.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
