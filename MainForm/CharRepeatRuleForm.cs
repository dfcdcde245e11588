using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 添加和编辑“字符与次数”规则：字符（单选预设，或多选加自定义字符）与匹配次数，生成如 [0-9]{1,3} 的代码。
    /// 逻辑在 CharRepeatRuleSetup（保存）、CharSetSection（字符）、RepeatCountSection（次数）。
    /// </summary>
    internal class CharRepeatRuleForm : BaseForm
    {
        internal Panel pn1;
        internal Panel pn2;
        internal RadioButton rbnCharSel1;
        internal RadioButton rbnCharSel2;
        internal RadioButton rbnCr1;
        internal RadioButton rbnCr2;
        internal RadioButton rbnCr2A;
        internal RadioButton rbnCr3;
        internal RadioButton rbnCr3A;
        internal RadioButton rbnCr4;
        internal RadioButton rbnCr4A;
        internal CheckBox cbxCr1;
        internal CheckBox cbxCr2;
        internal CheckBox cbxCr3;
        internal CheckBox cbxCr4;
        internal CheckBox cbxCrBool;
        internal TextBox tbxCrCs;
        internal TextBox tbxCrRes;
        internal Label lblCharDesc;
        internal RadioButton rbnLong1;
        internal RadioButton rbnLong2;
        internal RadioButton rbnLong3;
        internal RadioButton rbnLong4;
        internal RadioButton rbnLong5;
        internal RadioButton rbnLong6;
        /// <summary>
        /// These four are text boxes, despite the prefix. They hold the fixed count, the minimum
        /// count, and the range start and end.
        /// </summary>
        internal TextBox rbnLong4A;
        internal TextBox rbnLong5A;
        internal TextBox rbnLong6A;
        internal TextBox rbnLong6B;
        internal CheckBox cbxLongLess;
        internal TextBox tbxLgRes;
        internal Label lblLongDesc;
        /// <summary>
        /// As the AcceptButton, btnSave is triggered by Enter.
        /// </summary>
        internal Button btnSave;

        /// <summary> 数据对象 </summary>
        internal RuleEditArgs Md { get; set; }

        /// <summary> 字符选项：控件名、文字、代码（pn1 为完整字符类，pn2 为字符类内部的一段） </summary>
        internal List<ContentItem> Options = new List<ContentItem>();

        public CharRepeatRuleForm(RuleEditArgs md)
        {
            // A null md returns before InitializeComponent. Every control field then stays null,
            // and neither Options nor CharRepeatRuleSetup is filled or run.
            if (md == null) return;
            Md = md;
            InitializeComponent();

            // pn1 codes are complete character classes. pn2 codes are fragments without brackets,
            // meant to sit inside one class.
            Options.AddRange(new[]
            {
                new ContentItem(rbnCr1.Name, rbnCr1.Text, "."),
                new ContentItem(rbnCr2.Name, rbnCr2.Text, "[0-9]"),
                new ContentItem(rbnCr2A.Name, rbnCr2A.Text, "[^0-9]"),
                new ContentItem(rbnCr3.Name, rbnCr3.Text, "[a-z]"),
                new ContentItem(rbnCr3A.Name, rbnCr3A.Text, "[A-Z]"),
                new ContentItem(rbnCr4.Name, rbnCr4.Text, "[a-zA-Z0-9]"),
                new ContentItem(rbnCr4A.Name, rbnCr4A.Text, "[^a-zA-Z0-9]"),
                new ContentItem(cbxCr1.Name, cbxCr1.Text, "0-9"),
                new ContentItem(cbxCr2.Name, cbxCr2.Text, "a-z"),
                new ContentItem(cbxCr3.Name, cbxCr3.Text, "A-Z"),
                new ContentItem(cbxCr4.Name, cbxCr4.Text, "_"),
            });

            // Runs last, once the controls and Options exist.
            CharRepeatRuleSetup.A(this);
        }

        /// <summary>
        /// Escape handling is left to UiHelper.Esc.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }

        /// <summary>
        /// These helpers place a control at an absolute pixel position and add it to parent.
        /// </summary>
        private static RadioButton Rbn(Control parent, string name, string text, int x, int y)
        {
            var r = new RadioButton { Name = name, Text = text, AutoSize = true, Location = new Point(x, y) };
            parent.Controls.Add(r);
            return r;
        }

        private static CheckBox Cbx(Control parent, string name, string text, int x, int y)
        {
            var c = new CheckBox { Name = name, Text = text, AutoSize = true, Location = new Point(x, y) };
            parent.Controls.Add(c);
            return c;
        }

        /// <summary>
        /// Height is fixed at 23. readOnly is used for the two result boxes.
        /// </summary>
        private static TextBox Tbx(Control parent, string name, int x, int y, int w, bool readOnly = false)
        {
            var t = new TextBox { Name = name, Location = new Point(x, y), Size = new Size(w, 23), ReadOnly = readOnly };
            parent.Controls.Add(t);
            return t;
        }

        private static Label Lbl(Control parent, string name, string text, int x, int y, int w)
        {
            var l = new Label { Name = name, Text = text, Location = new Point(x, y), Size = new Size(w, 34), ForeColor = Color.Blue };
            parent.Controls.Add(l);
            return l;
        }

        /// <summary>
        /// AutoScaleMode is None, so the absolute pixel positions below are used as written.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            var gbxChar = new GroupBox { Name = "gbxChar", Text = "字符", Location = new Point(12, 12), Size = new Size(420, 250) };
            var gbxLong = new GroupBox { Name = "gbxLong", Text = "次数", Location = new Point(12, 270), Size = new Size(420, 230) };

            // 两个面板放在同一位置，按 rbnCharSel1/2 只显示一个；单选按钮直接放在 pn1 中（PatternEnumerator、CharSetSection 遍历它们）。
            rbnCharSel1 = Rbn(gbxChar, "rbnCharSel1", "单选字符", 20, 22);
            rbnCharSel2 = Rbn(gbxChar, "rbnCharSel2", "多选字符", 140, 22);
            pn1 = new Panel { Name = "pn1", Location = new Point(10, 48), Size = new Size(400, 100) };
            pn2 = new Panel { Name = "pn2", Location = new Point(10, 48), Size = new Size(400, 100), Visible = false };
            gbxChar.Controls.Add(pn1);
            gbxChar.Controls.Add(pn2);
            rbnCr1 = Rbn(pn1, "rbnCr1", "任意字符", 10, 4);
            rbnCr2 = Rbn(pn1, "rbnCr2", "数字字符", 10, 30);
            rbnCr2A = Rbn(pn1, "rbnCr2A", "非数字字符", 130, 30);
            rbnCr3 = Rbn(pn1, "rbnCr3", "小写字母字符", 10, 56);
            rbnCr3A = Rbn(pn1, "rbnCr3A", "大写字母字符", 130, 56);
            rbnCr4 = Rbn(pn1, "rbnCr4", "字母或数字字符", 10, 82);
            rbnCr4A = Rbn(pn1, "rbnCr4A", "非字母数字字符", 130, 82);
            cbxCr1 = Cbx(pn2, "cbxCr1", "数字", 10, 4);
            cbxCr2 = Cbx(pn2, "cbxCr2", "小写字母", 90, 4);
            cbxCr3 = Cbx(pn2, "cbxCr3", "大写字母", 190, 4);
            cbxCr4 = Cbx(pn2, "cbxCr4", "下划线", 290, 4);
            pn2.Controls.Add(new Label { Text = "自定义字符", AutoSize = true, Location = new Point(10, 36) });
            tbxCrCs = Tbx(pn2, "tbxCrCs", 90, 33, 290);
            cbxCrBool = Cbx(pn2, "cbxCrBool", "除所选字符以外", 10, 66);
            tbxCrRes = Tbx(gbxChar, "tbxCrRes", 20, 156, 380, true);
            lblCharDesc = Lbl(gbxChar, "lblCharDesc", ToolTexts.DescriptionLabel, 20, 186, 380);

            rbnLong1 = Rbn(gbxLong, "rbnLong1", "任意次（*）", 20, 22);
            rbnLong2 = Rbn(gbxLong, "rbnLong2", "1 次或多次（+）", 150, 22);
            rbnLong3 = Rbn(gbxLong, "rbnLong3", "0 次或 1 次（?）", 290, 22);
            rbnLong4 = Rbn(gbxLong, "rbnLong4", "固定次数", 20, 52);
            rbnLong4A = Tbx(gbxLong, "rbnLong4A", 120, 50, 60);
            rbnLong5 = Rbn(gbxLong, "rbnLong5", "至少次数", 20, 82);
            rbnLong5A = Tbx(gbxLong, "rbnLong5A", 120, 80, 60);
            rbnLong6 = Rbn(gbxLong, "rbnLong6", "次数范围", 20, 112);
            rbnLong6A = Tbx(gbxLong, "rbnLong6A", 120, 110, 60);
            gbxLong.Controls.Add(new Label { Text = "到", AutoSize = true, Location = new Point(188, 113) });
            rbnLong6B = Tbx(gbxLong, "rbnLong6B", 210, 110, 60);
            cbxLongLess = Cbx(gbxLong, "cbxLongLess", "尽可能少地匹配（非贪婪）", 20, 142);
            tbxLgRes = Tbx(gbxLong, "tbxLgRes", 20, 170, 380, true);
            lblLongDesc = Lbl(gbxLong, "lblLongDesc", ToolTexts.DescriptionLabel, 20, 196, 380);

            btnSave = new Button { Name = "btnSave", Text = "-", Location = new Point(12, 510), Size = new Size(420, 30) };

            AcceptButton = btnSave;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(444, 552);
            Controls.Add(gbxChar);
            Controls.Add(gbxLong);
            Controls.Add(btnSave);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Rmrg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "添加";
            ResumeLayout(false);
        }
    }
}
