using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary> 删除代码：按正则删除，删除指定的标签与属性（G1–G7） </summary>
    internal class RemoveCodePage : SettingsPage
    {
        internal readonly TextBox tbxG1;
        internal readonly CheckBox cbxG2;
        internal readonly CheckBox cbxG3;
        internal readonly CheckBox cbxG4;
        internal readonly CheckBox cbxG5;
        internal readonly CheckBox cbxG6;
        internal readonly CheckBox cbxG7;

        public RemoveCodePage() : base("Dcd")
        {
            Group("删除标签与属性");
            cbxG2 = Check("删除注释、noscript、iframe、object、embed、svg 等标签");
            cbxG3 = Check("删除 link、base 标签");
            cbxG4 = Check("删除 meta 标签");
            cbxG5 = Check("删除 script 脚本");
            cbxG6 = Check("删除 integrity、crossorigin 属性");
            cbxG7 = Check("删除 onclick 等事件属性");
            Group("按正则表达式删除");
            tbxG1 = Lines(null, 230);
            Note("每行一个正则表达式，网页中匹配的内容被删除");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (RemoveCodePage)t;
                self.tbxG1.Text = m.G1;
                self.cbxG2.Checked = m.G2;
                self.cbxG3.Checked = m.G3;
                self.cbxG4.Checked = m.G4;
                self.cbxG5.Checked = m.G5;
                self.cbxG6.Checked = m.G6;
                self.cbxG7.Checked = m.G7;
            };
            SetValue = (t, m) =>
            {
                var self = (RemoveCodePage)t;
                // Blank lines are dropped, but kept lines are not trimmed, because spaces at
                // either end belong to the pattern.
                var ls = self.tbxG1.Lines.Where(p => !p.IsWhiteSpace()).ToList();
                foreach (var l in ls)
                {
                    // The first invalid pattern aborts the save before any field is written, so
                    // the model keeps every old value; the message quotes the failing line.
                    if (!l.IsValidRegex(out var msg)) return Fail(msg + "：" + l, self.tbxG1);
                }
                // Kept lines are stored joined with CRLF, whatever line breaks the box held.
                m.G1 = string.Join("\r\n", ls);
                m.G2 = self.cbxG2.Checked;
                m.G3 = self.cbxG3.Checked;
                m.G4 = self.cbxG4.Checked;
                m.G5 = self.cbxG5.Checked;
                m.G6 = self.cbxG6.Checked;
                m.G7 = self.cbxG7.Checked;
                return new ConfigResult();
            };
        }
    }

    /// <summary> 编码转换：按词库替换文字、插入不可见字符（干扰字符，V1–V9） </summary>
    internal class ObfuscateTextPage : SettingsPage
    {
        internal readonly CheckBox cbxV1;
        internal readonly NumericUpDown nudV3;
        internal readonly NumericUpDown nudV4;
        internal readonly CheckBox cbxV2;
        internal readonly NumericUpDown nudV5;
        internal readonly NumericUpDown nudV6;
        internal readonly NumericUpDown nudV7;
        internal readonly NumericUpDown nudV8;
        internal readonly CheckBox cbxV9;

        public ObfuscateTextPage() : base("Edg")
        {
            Group("按词库替换文字");
            cbxV1 = Check("开启（按程序目录中的词库替换文字）");
            nudV3 = Number("间隔最少（字）", 0, 10000);
            nudV4 = Number("间隔最多（字）", 0, 10000);
            Group("插入不可见字符");
            cbxV2 = Check("开启");
            nudV5 = Number("间隔最少（字）", 0, 10000);
            nudV6 = Number("间隔最多（字）", 0, 10000);
            nudV7 = Number("每次最少（个）", 0, 100);
            nudV8 = Number("每次最多（个）", 0, 100);
            cbxV9 = Check("只插入 \\0 字符");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (ObfuscateTextPage)t;
                self.cbxV1.Checked = m.V1;
                Set(self.nudV3, m.V3);
                Set(self.nudV4, m.V4);
                self.cbxV2.Checked = m.V2;
                Set(self.nudV5, m.V5);
                Set(self.nudV6, m.V6);
                Set(self.nudV7, m.V7);
                Set(self.nudV8, m.V8);
                self.cbxV9.Checked = m.V9;
            };
            SetValue = (t, m) =>
            {
                var self = (ObfuscateTextPage)t;
                // Range checks run only for an enabled section; a disabled one saves an inverted
                // range as it stands. Equal bounds pass, e.g. 5 and 5; 6 and 5 fail and point at
                // the minimum box.
                if (self.cbxV1.Checked && Value(self.nudV3) > Value(self.nudV4)) return new ConfigResult("间隔最少不能大于最多") { NumberBox = self.nudV3 };
                if (self.cbxV2.Checked && Value(self.nudV5) > Value(self.nudV6)) return new ConfigResult("间隔最少不能大于最多") { NumberBox = self.nudV5 };
                // The checks run in this order and only the first failure is reported; nothing
                // reaches the model until all pass.
                if (self.cbxV2.Checked && Value(self.nudV7) > Value(self.nudV8)) return new ConfigResult("个数最少不能大于最多") { NumberBox = self.nudV7 };
                m.V1 = self.cbxV1.Checked;
                m.V3 = Value(self.nudV3);
                m.V4 = Value(self.nudV4);
                m.V2 = self.cbxV2.Checked;
                m.V5 = Value(self.nudV5);
                m.V6 = Value(self.nudV6);
                m.V7 = Value(self.nudV7);
                m.V8 = Value(self.nudV8);
                m.V9 = self.cbxV9.Checked;
                return new ConfigResult();
            };
        }
    }

    /// <summary> 移除域名：去掉链接中的域名（P1、P2），网址替换（A11） </summary>
    internal class RemoveDomainPage : SettingsPage
    {
        internal readonly CheckBox cbxP1;
        internal readonly TextBox tbxP2;
        internal readonly TextBox tbxA11;

        public RemoveDomainPage() : base("Rds")
        {
            Group("移除域名");
            cbxP1 = Check("去掉下载网址的域名（链接改为 / 开头）");
            tbxP2 = Lines("其它域名", 120);
            Note("每行一个域名，链接中这些域名也被去掉");
            Group("网址替换");
            tbxA11 = Lines("替换", 160);
            Note("每行一条，格式为“原网址|新网址”");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (RemoveDomainPage)t;
                self.cbxP1.Checked = m.P1;
                self.tbxP2.Text = m.P2;
                self.tbxA11.Text = m.A11;
            };
            SetValue = (t, m) =>
            {
                var self = (RemoveDomainPage)t;
                // Replacement lines are trimmed before both the format check and storage; blank
                // lines are dropped.
                var urls = self.tbxA11.Lines.Where(p => !p.IsWhiteSpace()).Select(p => p.Trim()).ToList();
                // A line must split into exactly two parts on '|': "a|b" passes, "a" and "a|b|c"
                // fail, and "a|" passes with an empty new address.
                var bad = urls.FirstOrDefault(p => p.Split('|').Length != 2);
                if (bad != null) return Fail("格式应为“原网址|新网址”：" + bad, self.tbxA11);
                m.P1 = self.cbxP1.Checked;
                // Extra domains get no format check; blank lines are dropped and the rest trimmed.
                m.P2 = string.Join("\r\n", self.tbxP2.Lines.Where(p => !p.IsWhiteSpace()).Select(p => p.Trim()));
                m.A11 = string.Join("\r\n", urls);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 插入自定义代码：head 中的 meta、样式表，body 末尾的链接（E30–E37） </summary>
    internal class CustomCodePage : SettingsPage
    {
        internal readonly CheckBox cbxE30;
        internal readonly TextBox[] tbxs;

        public CustomCodePage() : base("Itc")
        {
            Group("插入自定义代码");
            cbxE30 = Check("开启");
            // Box order is fixed: indexes 0 to 6 map to E31 to E37 in both InitData and SetValue,
            // so inserting or moving a box shifts every later field. InitData writes seven boxes,
            // so the array must hold at least seven.
            tbxs = new[]
            {
                Input("meta name"), Input("meta content"),
                Input("meta property"), Input("property content"),
                Input("样式表地址"),
                Input("链接文字"), Input("链接地址"),
            };
            Note("meta 与样式表插入到 </head> 前，链接插入到 </body> 前");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (CustomCodePage)t;
                self.cbxE30.Checked = m.E30;
                var vs = new[] { m.E31, m.E32, m.E33, m.E34, m.E35, m.E36, m.E37 };
                for (var i = 0; i < vs.Length; i++) self.tbxs[i].Text = vs[i];
            };
            SetValue = (t, m) =>
            {
                var self = (CustomCodePage)t;
                var vs = self.tbxs.Select(p => p.Text.Trim()).ToArray();
                // Enabling with every box blank fails; a disabled section saves its trimmed texts
                // even when all are blank.
                if (self.cbxE30.Checked && vs.All(p => p.Length == 0)) return Fail("请填写要插入的代码", self.tbxs[0]);
                m.E30 = self.cbxE30.Checked;
                m.E31 = vs[0]; m.E32 = vs[1]; m.E33 = vs[2]; m.E34 = vs[3]; m.E35 = vs[4]; m.E36 = vs[5]; m.E37 = vs[6];
                return new ConfigResult();
            };
        }
    }

    /// <summary> 标签添加属性：随机 id/class（R1–R6），图片属性（R10–R13） </summary>
    internal class TagAttributesPage : SettingsPage
    {
        internal readonly CheckBox cbxR1;
        internal readonly TextBox tbxR2;
        internal readonly CheckBox cbxR3;
        internal readonly CheckBox cbxR4;
        internal readonly NumericUpDown nudR5;
        internal readonly NumericUpDown nudR6;
        internal readonly CheckBox cbxR10;
        internal readonly CheckBox cbxR11;
        internal readonly CheckBox cbxR12;
        internal readonly CheckBox cbxR13;

        public TagAttributesPage() : base("Kls")
        {
            Group("随机 id/class");
            cbxR1 = Check("开启");
            tbxR2 = Input("标签");
            Note("多个用 | 分隔，如 div|p|span");
            cbxR3 = Check("添加 id");
            cbxR4 = Check("添加 class");
            nudR5 = Number("名称最短", 1, 50);
            nudR6 = Number("名称最长", 1, 50);
            Group("图片属性");
            cbxR10 = Check("开启（只添加图片没有的属性）");
            cbxR11 = Check("loading=\"lazy\"");
            cbxR12 = Check("alt");
            cbxR13 = Check("title");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (TagAttributesPage)t;
                self.cbxR1.Checked = m.R1;
                self.tbxR2.Text = m.R2;
                self.cbxR3.Checked = m.R3;
                self.cbxR4.Checked = m.R4;
                Set(self.nudR5, m.R5);
                Set(self.nudR6, m.R6);
                self.cbxR10.Checked = m.R10;
                self.cbxR11.Checked = m.R11;
                self.cbxR12.Checked = m.R12;
                self.cbxR13.Checked = m.R13;
            };
            SetValue = (t, m) =>
            {
                var self = (TagAttributesPage)t;
                // Tags are split on '|', trimmed, empty entries dropped and duplicates removed
                // case-sensitively: " div| p |div||P" becomes "div|p|P". This list is built and
                // stored even when the feature is off.
                var keys = self.tbxR2.Text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).Distinct().ToList();
                if (self.cbxR1.Checked)
                {
                    if (keys.Count == 0) return Fail("请填写标签", self.tbxR2);
                    // Unlike the other checks, this result names no control to focus.
                    if (!self.cbxR3.Checked && !self.cbxR4.Checked) return new ConfigResult("请选择添加 id 或 class");
                    // Both lengths are limited to 1–50 by the boxes; equal lengths pass.
                    if (Value(self.nudR5) > Value(self.nudR6)) return new ConfigResult("名称最短不能大于最长") { NumberBox = self.nudR5 };
                }
                m.R1 = self.cbxR1.Checked;
                m.R2 = string.Join("|", keys);
                m.R3 = self.cbxR3.Checked;
                m.R4 = self.cbxR4.Checked;
                m.R5 = Value(self.nudR5);
                m.R6 = Value(self.nudR6);
                m.R10 = self.cbxR10.Checked;
                m.R11 = self.cbxR11.Checked;
                m.R12 = self.cbxR12.Checked;
                m.R13 = self.cbxR13.Checked;
                return new ConfigResult();
            };
        }
    }
}
