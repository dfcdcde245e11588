/*
 * Three WinForms settings panels, each exchanging values with a SiteSettings object through the
 * two delegate properties of IUserControl. InitData copies stored fields into the controls, and
 * SetValue copies the controls back into the object. SetValue returns a ConfigResult that holds a
 * message, and sometimes the box to point at, when input is rejected. Both delegates cast their
 * first argument to the concrete panel, so they must be called with the panel they belong to. The
 * constructors fill each combo box before InitData can pick items by value.
 */
using DwrUtility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;
using DwrUi.Controls;

namespace Tool.MainForm
{
    [ToolboxItem(false)]
    class CanonicalTagPanel : UserControl,IUserControl
    {
        private IContainer components;
        private GroupBox groupBox1;
        private CheckBox cbxCnl;
        private Label label1;
        private ComboBox cbxPage;
        private Label label2;
        private TextBox tbxDm;

        /// <summary>
        /// Copies E40 to E42 straight into the controls; the bool argument is not read.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m, b) =>
        {
            var self = (CanonicalTagPanel)t;
            self.cbxCnl.Checked = m.E40;
            self.cbxPage.SelectedValue = m.E41;
            self.tbxDm.Text = m.E42;
        };
        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var self = (CanonicalTagPanel)t;

            m.E40 = self.cbxCnl.Checked;
            // The selected value goes through its text form and then ToInt to become the stored
            // number.
            m.E41 = self.cbxPage.SelectedValue.ToString().ToInt();

            // Trims spaces and one trailing slash before the check, so the saved address has
            // neither.
            var dmm = self.tbxDm.Text.Trim().TrimEndSlash();
            // An empty address is allowed; anything else must be an http URL. On failure E40 and
            // E41 are already written to m, but E42 keeps its old value.
            if (!dmm.IsWhiteSpace() && !dmm.IsHttpUrl())
                return new ConfigResult(UiMessages.Lf) { InputBox=self.tbxDm};
            m.E42 = dmm;
            return new ConfigResult();
        };
        /// <summary>
        /// The designer layout is built first, then tooltips are attached once the controls exist.
        /// </summary>
        public CanonicalTagPanel()
        {
            InitializeComponent();
            // InitData picks the item by SelectedValue, so the list has to be filled first.
            ComboBoxBinder.Set<IndexPageMode>(cbxPage);
            tbxDm.Tip(UiMessages.Vg);
            Controls.AddTip();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while children are added and resumed at the end, so it is computed
        /// once instead of after each Add.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            tbxDm = new TextBox();
            label2 = new Label();
            label1 = new Label();
            cbxPage = new ComboBox();
            cbxCnl = new CheckBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tbxDm);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(cbxPage);
            groupBox1.Controls.Add(cbxCnl);
            groupBox1.Location = new Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(717, 152);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "head内插入link[canonical]标签";
            // 
            // tbxDm
            // 
            tbxDm.Location = new Point(137, 97);
            tbxDm.Name = "tbxDm";
            tbxDm.Size = new Size(468, 21);
            tbxDm.TabIndex = 68;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(54, 100);
            label2.Name = "label2";
            label2.Size = new Size(77, 12);
            label2.TabIndex = 67;
            label2.Text = "网址首页地址";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(54, 68);
            label1.Name = "label1";
            label1.Size = new Size(77, 12);
            label1.TabIndex = 66;
            label1.Text = "插入页面范围";
            // 
            // cbxPage
            // 
            cbxPage.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxPage.FormattingEnabled = true;
            cbxPage.Location = new Point(137, 65);
            cbxPage.Name = "cbxPage";
            cbxPage.Size = new Size(188, 20);
            cbxPage.TabIndex = 65;
            // 
            // cbxCnl
            // 
            cbxCnl.AutoSize = true;
            cbxCnl.Location = new Point(38, 38);
            cbxCnl.Name = "cbxCnl";
            cbxCnl.Size = new Size(348, 16);
            cbxCnl.TabIndex = 64;
            cbxCnl.Text = "在页面插入<link rel=\"canonical\" href=\"当前页面链接\" />";
            cbxCnl.UseVisualStyleBackColor = true;
            // 
            // CanonicalTagPanel
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(groupBox1);
            Name = "Hlk";
            Size = new Size(723, 580);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
    /// <summary>
    /// Panel that chooses how each kind of broken link is handled, stored as A9 and A14 to A18,
    /// with two radio buttons that fill all six combos from a preset.
    /// </summary>
    [ToolboxItem(false)]
    class BrokenLinkPanel : UserControl,IUserControl
    {
        private IContainer components;
        private Label lbl;
        private GroupBox gbx;
        private ComboBox cbxPage;
        private Label lblTip;
        private Label label4;
        private ComboBox cbxOther;
        private ComboBox cbxImg;
        private Label label3;
        private ComboBox cbxCss;
        private ComboBox cbxJs;
        private Label label2;
        private Label label1;
        private RadioButton rbn2;
        private Label label5;
        private RadioButton rbn1;
        private ComboBox cbxFont;
        private Label label6;
        private Label lblTip2;

        /// <summary>
        /// Values are applied, the matching preset button is selected, then the values are applied
        /// again.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m, b) =>
        {
            var self = (BrokenLinkPanel)t;
            ApplyValues(self, m.A9, m.A14, m.A15, m.A16,m.A17,m.A18);

            // All six fields are zero, matching the enhanced preset, so this object is the
            // reference the combos are compared against.
            var oM = new SiteSettings()
            {
                A9 = 0,
                A14 = 0,
                A15 = 0,
                A16 = 0,
                A17 = 0,
                A18 = 0
            };
            // Reads back from the combos after ApplyValues, so the test reflects what they show
            // rather than the raw stored numbers.
            var dl = new System.Collections.Generic.List<bool>
            {
                { oM.A9 == self.cbxPage.SelectedValue.Ti() },
                { oM.A14 == self.cbxJs.SelectedValue.Ti() },
                { oM.A15 == self.cbxCss.SelectedValue.Ti() },
                { oM.A16 == self.cbxImg.SelectedValue.Ti() },
                { oM.A17 == self.cbxOther.SelectedValue.Ti() },
                { oM.A18 == self.cbxFont.SelectedValue.Ti() }
            };
            // The enhanced option is shown only when all six combos hold 0; any other mix shows
            // the default option. Selecting a button can raise CheckedChanged, which applies that
            // button's preset to the combos, so the stored values are applied again afterwards.
            if (dl.All(p => p))
                self.rbn2.Select();
            else 
                self.rbn1.Select();
            ApplyValues(self, m.A9, m.A14, m.A15, m.A16, m.A17, m.A18);
        };
        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var self = (BrokenLinkPanel)t;

            // Each combo's selected value is converted with Ti and written back; no validation is
            // done, so SetValue always succeeds.
            m.A9 = self.cbxPage.SelectedValue.Ti();
            m.A14 = self.cbxJs.SelectedValue.Ti();
            m.A15 = self.cbxCss.SelectedValue.Ti();
            m.A16 = self.cbxImg.SelectedValue.Ti();
            m.A17 = self.cbxOther.SelectedValue.Ti();
            m.A18 = self.cbxFont.SelectedValue.Ti();
            return new ConfigResult();
        };
        /// <summary>
        /// The six combos are filled by ComboBoxBinder helpers before the preset handlers exist, so
        /// ApplyValues can find the values it sets.
        /// </summary>
        public BrokenLinkPanel()
        {
            InitializeComponent();
            Controls.AddTip();
            lblTip.Tip();
            lblTip2.Tip();
            ComboBoxBinder.SetNl(cbxPage);
            ComboBoxBinder.SetN1(cbxCss);
            ComboBoxBinder.SetN1(cbxJs);
            ComboBoxBinder.SetN1(cbxFont);
            ComboBoxBinder.SetN2(cbxImg);
            ComboBoxBinder.SetNl(cbxOther);
            // The local copy is captured by both preset actions below.
            var self = this;
            // The default preset takes the values of a fresh SiteSettings; the enhanced preset
            // sets every link kind to 0.
            var act1 = new Action(() =>
            {
                var m = new SiteSettings();
                ApplyValues(self, m.A9, m.A14, m.A15, m.A16, m.A17,m.A18);
            });
            var act2 = new Action(() => {
                ApplyValues(self, 0, 0, 0, 0, 0, 0);
            });
            // MouseClick is handled as well because clicking an already checked button raises no
            // CheckedChanged, and the preset should still be reapplied.
            self.rbn1.MouseClick += (s, e) => act1();
            // CheckedChanged fires when a button loses the check as well as when it gains it, so
            // moving the choice raises events on both buttons. rbn1 is set checked in
            // InitializeComponent before these handlers are attached, so construction runs no
            // preset.
            self.rbn1.CheckedChanged += (s, e) => act1();
            self.rbn2.MouseClick += (s, e) => act2();
            self.rbn2.CheckedChanged += (s, e) => act2();
        }
        /// <summary>
        /// Argument order is page, js, css, img, other, font, matching A9 and A14 to A18. Each
        /// value is assigned as text, so 2 becomes "2".
        /// </summary>
        static void ApplyValues(BrokenLinkPanel self,int page,int js,int css,int img,int other,int font)
        {
            self.cbxPage.SelectedValue = page + "";
            self.cbxJs.SelectedValue = js + "";
            self.cbxCss.SelectedValue = css + "";
            self.cbxImg.SelectedValue = img + "";
            self.cbxOther.SelectedValue = other + "";
            self.cbxFont.SelectedValue = font + "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// lblTip is added to the panel itself rather than the group box and sits just below it.
        /// lblTip2 sits inside the box beside the preset buttons.
        /// </summary>
        private void InitializeComponent()
        {
            gbx = new GroupBox();
            cbxFont = new ComboBox();
            label6 = new Label();
            rbn2 = new RadioButton();
            label5 = new Label();
            rbn1 = new RadioButton();
            label4 = new Label();
            cbxOther = new ComboBox();
            cbxImg = new ComboBox();
            label3 = new Label();
            cbxCss = new ComboBox();
            cbxJs = new ComboBox();
            label2 = new Label();
            label1 = new Label();
            lbl = new Label();
            cbxPage = new ComboBox();
            lblTip = new Label();
            lblTip2 = new Label();
            gbx.SuspendLayout();
            SuspendLayout();
            // 
            // gbx
            // 
            gbx.Controls.Add(lblTip2);
            gbx.Controls.Add(cbxFont);
            gbx.Controls.Add(label6);
            gbx.Controls.Add(rbn2);
            gbx.Controls.Add(label5);
            gbx.Controls.Add(rbn1);
            gbx.Controls.Add(label4);
            gbx.Controls.Add(cbxOther);
            gbx.Controls.Add(cbxImg);
            gbx.Controls.Add(label3);
            gbx.Controls.Add(cbxCss);
            gbx.Controls.Add(cbxJs);
            gbx.Controls.Add(label2);
            gbx.Controls.Add(label1);
            gbx.Controls.Add(lbl);
            gbx.Controls.Add(cbxPage);
            gbx.Location = new Point(3, 3);
            gbx.Name = "gbx";
            gbx.Size = new Size(717, 233);
            gbx.TabIndex = 1;
            gbx.TabStop = false;
            gbx.Text = "失效链接";
            // 
            // cbxFont
            // 
            cbxFont.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxFont.FormattingEnabled = true;
            cbxFont.Location = new Point(475, 126);
            cbxFont.Name = "cbxFont";
            cbxFont.Size = new Size(180, 20);
            cbxFont.TabIndex = 155;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(392, 129);
            label6.Name = "label6";
            label6.Size = new Size(77, 12);
            label6.TabIndex = 154;
            label6.Text = "失效字体链接";
            // 
            // rbn2
            // 
            rbn2.AutoSize = true;
            rbn2.Location = new Point(210, 43);
            rbn2.Name = "rbn2";
            rbn2.Size = new Size(71, 16);
            rbn2.TabIndex = 153;
            rbn2.Text = "增强处理";
            rbn2.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(50, 45);
            label5.Name = "label5";
            label5.Size = new Size(53, 12);
            label5.TabIndex = 151;
            label5.Text = "快速选择";
            // 
            // rbn1
            // 
            rbn1.AutoSize = true;
            rbn1.Checked = true;
            rbn1.Location = new Point(133, 43);
            rbn1.Name = "rbn1";
            rbn1.Size = new Size(71, 16);
            rbn1.TabIndex = 150;
            rbn1.TabStop = true;
            rbn1.Text = "默认处理";
            rbn1.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(392, 165);
            label4.Name = "label4";
            label4.Size = new Size(77, 12);
            label4.TabIndex = 149;
            label4.Text = "其他失效链接";
            // 
            // cbxOther
            // 
            cbxOther.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxOther.FormattingEnabled = true;
            cbxOther.Location = new Point(475, 162);
            cbxOther.Name = "cbxOther";
            cbxOther.Size = new Size(180, 20);
            cbxOther.TabIndex = 148;
            // 
            // cbxImg
            // 
            cbxImg.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxImg.FormattingEnabled = true;
            cbxImg.Location = new Point(475, 90);
            cbxImg.Name = "cbxImg";
            cbxImg.Size = new Size(180, 20);
            cbxImg.TabIndex = 147;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(392, 93);
            label3.Name = "label3";
            label3.Size = new Size(77, 12);
            label3.TabIndex = 146;
            label3.Text = "失效图片链接";
            // 
            // cbxCss
            // 
            cbxCss.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxCss.FormattingEnabled = true;
            cbxCss.Location = new Point(133, 162);
            cbxCss.Name = "cbxCss";
            cbxCss.Size = new Size(180, 20);
            cbxCss.TabIndex = 145;
            // 
            // cbxJs
            // 
            cbxJs.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxJs.FormattingEnabled = true;
            cbxJs.Location = new Point(133, 126);
            cbxJs.Name = "cbxJs";
            cbxJs.Size = new Size(180, 20);
            cbxJs.TabIndex = 144;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(50, 165);
            label2.Name = "label2";
            label2.Size = new Size(71, 12);
            label2.TabIndex = 143;
            label2.Text = "失效CSS链接";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(50, 129);
            label1.Name = "label1";
            label1.Size = new Size(65, 12);
            label1.TabIndex = 142;
            label1.Text = "失效JS链接";
            // 
            // lbl
            // 
            lbl.AutoSize = true;
            lbl.Location = new Point(50, 93);
            lbl.Name = "lbl";
            lbl.Size = new Size(65, 12);
            lbl.TabIndex = 141;
            lbl.Text = "失效超链接";
            // 
            // cbxPage
            // 
            cbxPage.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxPage.FormattingEnabled = true;
            cbxPage.Location = new Point(133, 90);
            cbxPage.Name = "cbxPage";
            cbxPage.Size = new Size(180, 20);
            cbxPage.TabIndex = 140;
            // 
            // lblTip
            // 
            lblTip.AutoSize = true;
            lblTip.ForeColor = Color.DarkGray;
            lblTip.Location = new Point(5, 244);
            lblTip.Name = "lblTip";
            lblTip.Size = new Size(371, 12);
            lblTip.TabIndex = 146;
            lblTip.Text = "对404链接、下载超时链接、超出指定页面数量或层级链接等处理办法";
            // 
            // lblTip2
            // 
            lblTip2.AutoSize = true;
            lblTip2.ForeColor = Color.DarkGray;
            lblTip2.Location = new Point(392, 45);
            lblTip2.Name = "lblTip2";
            lblTip2.Size = new Size(173, 12);
            lblTip2.TabIndex = 147;
            lblTip2.Text = "与“移除域名”配置只能二选一";
            // 
            // BrokenLinkPanel
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(lblTip);
            Controls.Add(gbx);
            Name = "Svd";
            Size = new Size(723, 580);
            gbx.ResumeLayout(false);
            gbx.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
    /// <summary>
    /// Panel for the keyword link feature: an on switch (R7), a list of keywords one per line (R8)
    /// and the link address (R9).
    /// </summary>
    [ToolboxItem(false)]
    class KeywordLinkPanel : UserControl, IUserControl
    {
        private IContainer components;
        private GroupBox groupBox1;
        private LineTextBox lrtKey;
        private Label label1;
        private TextBox tbxLink;
        private Label label6;
        private CheckBox cbxOn;

        /// <summary>
        /// The saved keyword text is put back into the box unchanged; splitting happens only in
        /// SetValue.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m, b) =>
        {
            var self = (KeywordLinkPanel)t;
            self.cbxOn.Checked = m.R7;
            self.lrtKey.Text = m.R8;
            self.tbxLink.Text = m.R9;
        };
        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var self = (KeywordLinkPanel)t;
            // Splits on CR and LF, drops empty lines, trims and removes repeats. Lines "a", "b",
            // "a" become the list a, b.
            var keyList = self.lrtKey.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).Distinct().ToList();
            // The link is trimmed and only tested for being empty, and only while the switch is
            // on.
            var link = self.tbxLink.Text.Trim();
            // Keywords and link are required only when the feature is on. When it is off, whatever
            // was typed is still saved.
            if (self.cbxOn.Checked)
            {
                // This result carries no InputBox, so no particular box is pointed at for missing
                // keywords.
                if (keyList.Count == 0)
                    return new ConfigResult(TipTexts.Mz);
                if (link.IsWhiteSpace())
                    return new ConfigResult(TipTexts.Kl) { InputBox = self.tbxLink };
            }

            m.R7 = self.cbxOn.Checked;
            // Keywords are stored one per line, joined with "\r" only, and InitData puts that text
            // straight back into the box.
            m.R8 = string.Join("\r", keyList);
            m.R9 = link;
            return new ConfigResult();
        };
        /// <summary>
        /// Only the link box gets a tooltip text; AddTip runs over the panel's controls first.
        /// </summary>
        public KeywordLinkPanel()
        {
            InitializeComponent();
            Controls.AddTip();
            tbxLink.Tip(TipTexts.Ey);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// lrtKey is a LineTextBox with its own Title and Msg text shown with the box; it fills
        /// most of the group box, with the link row beneath it.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            label6 = new Label();
            cbxOn = new CheckBox();
            tbxLink = new TextBox();
            label1 = new Label();
            lrtKey = new LineTextBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(cbxOn);
            groupBox1.Controls.Add(tbxLink);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(lrtKey);
            groupBox1.Location = new Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(717, 544);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "关键词加链接";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(21, 31);
            label6.Name = "label6";
            label6.Size = new Size(53, 12);
            label6.TabIndex = 68;
            label6.Text = "功能开关";
            // 
            // cbxOn
            // 
            cbxOn.AutoSize = true;
            cbxOn.Location = new Point(80, 30);
            cbxOn.Name = "cbxOn";
            cbxOn.Size = new Size(48, 16);
            cbxOn.TabIndex = 67;
            cbxOn.Text = "开启";
            cbxOn.UseVisualStyleBackColor = true;
            // 
            // tbxLink
            // 
            tbxLink.Location = new Point(80, 503);
            tbxLink.Name = "tbxLink";
            tbxLink.Size = new Size(615, 21);
            tbxLink.TabIndex = 66;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(21, 506);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 65;
            label1.Text = "链接地址";
            // 
            // lrtKey
            // 
            lrtKey.BorderColor = Color.FromArgb(200, 200, 200);
            lrtKey.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            lrtKey.HotColor = Color.FromArgb(170, 185, 205);
            lrtKey.Lines = new string[0];
            lrtKey.Location = new Point(23, 56);
            lrtKey.Margin = new Padding(3, 4, 3, 4);
            lrtKey.Msg = "body标签里的内容（但不包含script/style/注释/普通标签及属性等）含关键词则设置链接";
            lrtKey.MsgForeColor = Color.FromArgb(255, 192, 128);
            lrtKey.Name = "lrtKey";
            lrtKey.Padding = new Padding(1);
            lrtKey.ReadOnly = false;
            lrtKey.Size = new Size(672, 440);
            lrtKey.TabIndex = 64;
            lrtKey.Title = "关键词（每行一个关键词）";
            lrtKey.WordWrap = true;
            // 
            // KeywordLinkPanel
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Controls.Add(groupBox1);
            Name = "Skl";
            Size = new Size(723, 580);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
