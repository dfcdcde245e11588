using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary> 匹配替换：网页文字按“原文|新文”替换（E1） </summary>
    internal class MatchReplacePage : SettingsPage
    {
        internal readonly TextBox tbxE1;

        public MatchReplacePage() : base("Qrp")
        {
            Group("匹配替换");
            tbxE1 = Lines(null, 440);
            Note("每行一条，格式为“原文|新文”");
            Done();

            InitData = (t, m, b) => { ((MatchReplacePage)t).tbxE1.Text = m.E1; };
            SetValue = (t, m) =>
            {
                var self = (MatchReplacePage)t;
                // Blank lines are dropped and the rest trimmed before validation and saving.
                var ls = self.tbxE1.Lines.Where(p => !p.IsWhiteSpace()).Select(p => p.Trim()).ToList();
                // A line needs at least one '|' and non-blank original text. "a|" passes with
                // empty new text, "a|b|c" passes, "|b" and "ab" fail.
                var bad = ls.FirstOrDefault(p => p.Split('|').Length < 2 || p.Split('|')[0].Trim().Length == 0);
                if (bad != null) return Fail("格式应为“原文|新文”：" + bad, self.tbxE1);
                m.E1 = string.Join("\r\n", ls);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 随机替换：网页中出现的敏感词换成随机的替代词（Q1–Q3） </summary>
    internal class RandomReplacePage : SettingsPage
    {
        internal readonly TextBox tbxQ1;
        internal readonly TextBox tbxQ2;
        internal readonly ComboBox cbxQ3;

        public RandomReplacePage() : base("Srr")
        {
            Group("随机替换");
            tbxQ1 = FileBox("敏感词文件");
            tbxQ2 = FileBox("替代词文件");
            cbxQ3 = CountChoice("每处替代词个数");
            Note("文件每行一个词；两个文件都填写且个数不为“-”时替换");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (RandomReplacePage)t;
                self.tbxQ1.Text = m.Q1;
                self.tbxQ2.Text = m.Q2;
                Set(self.cbxQ3, m.Q3);
            };
            SetValue = (t, m) =>
            {
                var self = (RandomReplacePage)t;
                // The second file box is checked only if the first passes. The first failure is
                // returned and the model is left unchanged.
                var r = CheckFile(self.tbxQ1) ?? CheckFile(self.tbxQ2);
                if (r != null) return r;
                m.Q1 = self.tbxQ1.Text.Trim();
                m.Q2 = self.tbxQ2.Text.Trim();
                m.Q3 = Value(self.cbxQ3);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 查找插入：在网页中找到的词后插入随机的词（D1–D3） </summary>
    internal class FindInsertPage : SettingsPage
    {
        internal readonly TextBox tbxD1;
        internal readonly TextBox tbxD2;
        internal readonly ComboBox cbxD3;

        public FindInsertPage() : base("Sqi")
        {
            Group("查找插入");
            tbxD1 = FileBox("查找词文件");
            tbxD2 = FileBox("插入词文件");
            cbxD3 = CountChoice("每处插入个数");
            Note("文件每行一个词；两个文件都填写且个数不为“-”时插入");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (FindInsertPage)t;
                self.tbxD1.Text = m.D1;
                self.tbxD2.Text = m.D2;
                Set(self.cbxD3, m.D3);
            };
            SetValue = (t, m) =>
            {
                var self = (FindInsertPage)t;
                // Same order as above: the find-word file is checked before the insert-word file.
                var r = CheckFile(self.tbxD1) ?? CheckFile(self.tbxD2);
                if (r != null) return r;
                m.D1 = self.tbxD1.Text.Trim();
                m.D2 = self.tbxD2.Text.Trim();
                m.D3 = Value(self.cbxD3);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 随机插入：按间隔插入短语（D20–D23），按概率插入短语（D30–D32） </summary>
    internal class RandomInsertPage : SettingsPage
    {
        internal readonly TextBox tbxD20;
        internal readonly NumericUpDown nudD21;
        internal readonly NumericUpDown nudD22;
        internal readonly ComboBox cbxD23;
        internal readonly TextBox tbxD30;
        internal readonly NumericUpDown nudD31;
        internal readonly NumericUpDown nudD32;

        public RandomInsertPage() : base("Sri")
        {
            Group("按间隔插入");
            tbxD20 = FileBox("短语文件");
            nudD21 = Number("间隔最少（字）", 0, 100000);
            nudD22 = Number("间隔最多（字）", 0, 100000);
            cbxD23 = CountChoice("每处插入个数");
            Group("按概率插入");
            tbxD30 = FileBox("短语文件");
            // Probability in tenths: 3 means 3/10.
            nudD31 = Number("概率（十分之几）", 0, 10);
            nudD32 = Number("插入次数", 0, 1000);
            Note("短语文件每行一个短语（UTF-8）");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (RandomInsertPage)t;
                self.tbxD20.Text = m.D20;
                Set(self.nudD21, m.D21);
                Set(self.nudD22, m.D22);
                Set(self.cbxD23, m.D23);
                self.tbxD30.Text = m.D30;
                Set(self.nudD31, m.D31);
                Set(self.nudD32, m.D32);
            };
            SetValue = (t, m) =>
            {
                var self = (RandomInsertPage)t;
                // Both phrase files are checked before any field is written, so a failure leaves
                // the model untouched.
                var r = CheckFile(self.tbxD20) ?? CheckFile(self.tbxD30);
                if (r != null) return r;
                // Min must not exceed max only when an interval phrase file is set. Equal values
                // are allowed.
                if (self.tbxD20.Text.Trim().Length > 0 && Value(self.nudD21) > Value(self.nudD22))
                    return new ConfigResult("间隔最少不能大于最多") { NumberBox = self.nudD21 };
                m.D20 = self.tbxD20.Text.Trim();
                m.D21 = Value(self.nudD21);
                m.D22 = Value(self.nudD22);
                m.D23 = Value(self.cbxD23);
                m.D30 = self.tbxD30.Text.Trim();
                m.D31 = Value(self.nudD31);
                m.D32 = Value(self.nudD32);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 替换TKD：网页的标题、关键词、描述（E20–E24） </summary>
    internal class TdkReplacePage : SettingsPage
    {
        internal readonly CheckBox cbxE20;
        internal readonly TextBox tbxE21;
        internal readonly TextBox tbxE22;
        internal readonly TextBox tbxE23;
        internal readonly CheckBox cbxE24;

        public TdkReplacePage() : base("Tdk")
        {
            Group("替换TKD");
            cbxE20 = Check("开启");
            tbxE21 = Input("标题（title）");
            tbxE22 = Input("关键词（keywords）");
            tbxE23 = Lines("描述（description）", 80);
            cbxE24 = Check("以 Unicode 编码写入");
            Note("留空的一项不替换");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (TdkReplacePage)t;
                self.cbxE20.Checked = m.E20;
                self.tbxE21.Text = m.E21;
                self.tbxE22.Text = m.E22;
                self.tbxE23.Text = m.E23;
                self.cbxE24.Checked = m.E24;
            };
            SetValue = (t, m) =>
            {
                var self = (TdkReplacePage)t;
                // The switch is stored independently of the fields. Fields left empty are not
                // replaced, as the note says.
                m.E20 = self.cbxE20.Checked;
                m.E21 = self.tbxE21.Text.Trim();
                m.E22 = self.tbxE22.Text.Trim();
                m.E23 = self.tbxE23.Text.Trim();
                m.E24 = self.cbxE24.Checked;
                return new ConfigResult();
            };
        }
    }

    /// <summary> 添加外链：网页中随机插入文件中的外链（F1–F3） </summary>
    internal class OutboundLinksPage : SettingsPage
    {
        internal readonly TextBox tbxF1;
        internal readonly NumericUpDown nudF2;
        internal readonly CheckBox cbxF3;

        public OutboundLinksPage() : base("Ilk")
        {
            Group("添加外链");
            tbxF1 = FileBox("外链文件");
            Note("每行一条，格式为“内容|颜色”，颜色可省略");
            nudF2 = Number("每页添加个数", 0, 1000);
            cbxF3 = Check("添加的内容不显示（display:none）");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (OutboundLinksPage)t;
                self.tbxF1.Text = m.F1;
                Set(self.nudF2, m.F2);
                self.cbxF3.Checked = m.F3;
            };
            SetValue = (t, m) =>
            {
                var self = (OutboundLinksPage)t;
                // Only the link file is checked. A count of 0 is accepted.
                var r = CheckFile(self.tbxF1);
                if (r != null) return r;
                m.F1 = self.tbxF1.Text.Trim();
                m.F2 = Value(self.nudF2);
                m.F3 = self.cbxF3.Checked;
                return new ConfigResult();
            };
        }
    }
}
