using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary> 系统设置：下载界面的默认值（A1–A8、A10），链接与保存（B1–B3、A13、L1） </summary>
    internal class DefaultsPage : SettingsPage
    {
        internal readonly NumericUpDown nudA1;
        internal readonly NumericUpDown nudA2;
        internal readonly CheckBox cbxA3;
        internal readonly CheckBox cbxA4;
        internal readonly ComboBox cbxA5;
        internal readonly ComboBox cbxA6;
        internal readonly CheckBox cbxA7;
        internal readonly CheckBox cbxA8;
        internal readonly TextBox tbxA10;
        internal readonly CheckBox cbxB1;
        internal readonly CheckBox cbxB2;
        internal readonly CheckBox cbxA13;
        internal readonly CheckBox cbxB3;
        internal readonly ComboBox cbxL1;

        public DefaultsPage() : base("Dft")
        {
            Group("下载默认值");
            nudA1 = Number("最大深度", 0, 1000);
            nudA2 = Number("最多页面", 0, 10000000);
            // 试用版不能修改最大深度与最多页面（与下载界面相同）
            nudA1.Enabled = nudA2.Enabled = Gv.A19;
            if (!Gv.A19) Note(Fs.Kf);
            cbxA3 = Check("页面结构：压缩代码");
            cbxA4 = Check("文件结构：按类型统一保存");
            cbxA5 = Choice("编码");
            cbxA5.DataSource = null;
            cbxA5.SetEncoding();
            cbxA6 = Choice("超时（秒）");
            cbxA6.DataSource = null;
            cbxA6.Set<IntervalSeconds>();
            cbxA7 = Check("下载外站链接");
            cbxA8 = Check("下载文件");
            tbxA10 = Input("本地目录", 440);
            tbxA10.Click += (s, e) => { tbxA10.SelectFolder(); };
            Group("链接");
            cbxB1 = Check("链接保留原网址的路径（不改为相对路径）");
            cbxB2 = Check("网址区分大小写");
            cbxA13 = Check("下载的域名范围取主域名（包含二级域名）");
            Group("保存");
            cbxB3 = Check("首页文件名改为 index.html");
            cbxL1 = Choice("压缩网页", Item(0, "不压缩"), Item(1, "首层压缩"), Item(2, "全部压缩"), Item(3, "首层压缩（保留样式代码）"), Item(4, "全部压缩（保留样式代码）"));
            Done();

            InitData = (t, m, b) =>
            {
                var self = (DefaultsPage)t;
                Set(self.nudA1, m.A1);
                Set(self.nudA2, m.A2);
                self.cbxA3.Checked = m.A3;
                self.cbxA4.Checked = m.A4;
                self.cbxA5.Text = m.A5;
                self.cbxA6.Text = m.A6.ToString();
                self.cbxA7.Checked = m.A7;
                self.cbxA8.Checked = m.A8;
                self.tbxA10.Text = m.A10;
                self.cbxB1.Checked = m.B1;
                self.cbxB2.Checked = m.B2;
                self.cbxA13.Checked = m.A13;
                self.cbxB3.Checked = m.B3;
                Set(self.cbxL1, m.L1);
            };
            SetValue = (t, m) =>
            {
                var self = (DefaultsPage)t;
                // A1 and A2 are written only when the boxes are enabled (the same Gv.A19 test).
                // Otherwise the model keeps its values.
                if (Gv.A19)
                {
                    m.A1 = Value(self.nudA1);
                    m.A2 = Value(self.nudA2);
                }
                m.A3 = self.cbxA3.Checked;
                m.A4 = self.cbxA4.Checked;
                m.A5 = self.cbxA5.Text;
                m.A6 = (self.cbxA6.SelectedValue ?? "").Ti();
                m.A7 = self.cbxA7.Checked;
                m.A8 = self.cbxA8.Checked;
                m.A10 = self.tbxA10.Text.Trim();
                m.B1 = self.cbxB1.Checked;
                m.B2 = self.cbxB2.Checked;
                m.A13 = self.cbxA13.Checked;
                m.B3 = self.cbxB3.Checked;
                m.L1 = Value(self.cbxL1);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 请求报文：下载时附加的请求头 </summary>
    internal class RequestHeadersPage : SettingsPage
    {
        internal readonly TextBox tbxA12;

        public RequestHeadersPage() : base("Crh")
        {
            Group("请求报文");
            tbxA12 = Lines(null, 420);
            Note("每行一个请求头，格式为“名称: 值”，如 Referer: http://www.example.com/");
            Done();

            // User-Agent 在“自定义UA”页编辑，这里不显示
            InitData = (t, m, b) => { ((RequestHeadersPage)t).tbxA12.Text = string.Join("\r\n", UserAgentPage.Others(m.A12)); };
            // A12 is stored without the User-Agent line unless one is typed here.
            // UserAgentPage.SetValue rebuilds A12 from its non-UA lines plus its own box, so the
            // User-Agent survives only if that page saves after this one.
            SetValue = (t, m) =>
            {
                var self = (RequestHeadersPage)t;
                var s = self.tbxA12.Text.Trim();
                // Empty text skips parsing and clears all headers. The first parse error is shown
                // and nothing is stored.
                if (s.Length > 0 && !s.TryParseHeaders(out _, out var error)) return Fail("格式应为“名称: 值”：" + error, self.tbxA12);
                m.A12 = s;
                return new ConfigResult();
            };
        }
    }

    /// <summary> 状态代码：4xx、5xx 以外另外视为下载错误的状态代码（B4） </summary>
    internal class StatusCodesPage : SettingsPage
    {
        internal readonly TextBox tbxB4;

        public StatusCodesPage() : base("Ssc")
        {
            Group("状态代码");
            tbxB4 = Input("视为错误的状态代码", 300);
            Note("4xx、5xx 总是视为错误，这里填写另外的，多个用 | 分隔；视为错误的网页不保存");
            Done();

            InitData = (t, m, b) => { ((StatusCodesPage)t).tbxB4.Text = m.B4; };
            SetValue = (t, m) =>
            {
                var self = (StatusCodesPage)t;
                // Entries are trimmed, blanks dropped and duplicates removed. Example: " 301|
                // 302||301 " is saved as "301|302".
                var codes = self.tbxB4.Text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).Distinct().ToList();
                // Accepted range is 100 to 599 inclusive. Only the first invalid entry is
                // reported.
                var bad = codes.FirstOrDefault(p => !int.TryParse(p, out var v) || v < 100 || v > 599);
                if (bad != null) return Fail("状态代码应为 100 到 599 的数字：" + bad, self.tbxB4);
                m.B4 = string.Join("|", codes);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 自定义UA：请求报文（A12）中的 User-Agent 一行 </summary>
    internal class UserAgentPage : SettingsPage
    {
        private const string Ua = "User-Agent";
        internal readonly ComboBox cbxUa;
        internal readonly TextBox tbxUa;
        private bool loading;

        public UserAgentPage() : base("Aus")
        {
            Group("自定义UA");
            cbxUa = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new System.Drawing.Size(260, 20) };
            tbxUa = Lines("User-Agent", 80);
            cbxUa.Location = new System.Drawing.Point(tbxUa.Left, tbxUa.Top);
            tbxUa.Top += 30;
            tbxUa.Parent.Height += 30;
            tbxUa.Parent.Controls.Add(cbxUa);
            cbxUa.SetCb(null);
            cbxUa.SelectedIndexChanged += (s, e) =>
            {
                if (loading) return;
                var ci = (ComboItem)cbxUa.SelectedItem;
                tbxUa.Text = ci.RealValue;
                if (ci.RealValue.IsWhiteSpace()) tbxUa.Focus();
            };
            Note("下载时以此 User-Agent 请求网页；留空时用下载界面中的选择");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (UserAgentPage)t;
                var ua = Value(m.A12);
                // Suppresses SelectedIndexChanged so that picking the index does not overwrite
                // tbxUa with the preset's text. tbxUa gets the stored value just below.
                self.loading = true;
                // Falls back to the last item when the stored value is empty or matches no preset.
                var index = self.cbxUa.Items.Count - 1;
                for (var i = 0; i < self.cbxUa.Items.Count; i++)
                {
                    if (((ComboItem)self.cbxUa.Items[i]).RealValue == ua && ua.Length > 0) { index = i; break; }
                }
                self.cbxUa.SelectedIndex = index;
                self.tbxUa.Text = ua;
                self.loading = false;
            };
            SetValue = (t, m) =>
            {
                var self = (UserAgentPage)t;
                // Lines are trimmed and joined with spaces: "Mozilla/5.0" and " (X11)" give
                // "Mozilla/5.0 (X11)". All-blank text adds no User-Agent line.
                var ua = string.Join(" ", self.tbxUa.Lines.Select(p => p.Trim()).Where(p => p.Length > 0));
                var ls = Others(m.A12);
                // Appended after the other headers. Value reads the last User-Agent line, so this
                // one wins.
                if (ua.Length > 0) ls.Add(Ua + ": " + ua);
                m.A12 = string.Join("\r\n", ls);
                return new ConfigResult();
            };
        }

        private static bool IsUa(string line)
        {
            // i > 0 requires a non-empty name, so a line starting with ':' is never a User-Agent
            // line. The name match ignores case.
            var i = line.IndexOf(':');
            return i > 0 && line.Substring(0, i).Trim().Equals(Ua, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary> 请求报文中 User-Agent 以外的行 </summary>
        internal static List<string> Others(string a12)
        {
            // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles "\r\n" and drops
            // blank lines.
            return (a12 ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(p => !p.IsWhiteSpace() && !IsUa(p)).ToList();
        }

        /// <summary> 请求报文中 User-Agent 的值 </summary>
        internal static string Value(string a12)
        {
            var line = (a12 ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault(IsUa);
            // Takes everything after the first colon, so "User-Agent: a:b" yields "a:b".
            return line == null ? "" : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }

    /// <summary> 文件路径：各类资源保存到的站内文件夹 </summary>
    internal class FilePathsPage : SettingsPage
    {
        internal readonly TextBox[] tbxs;

        public FilePathsPage() : base("Fsp")
        {
            Group("资源保存的文件夹");
            tbxs = new[]
            {
                Input("脚本", 300), Input("样式", 300), Input("背景图片", 300),
                Input("图片", 300), Input("字体", 300), Input("其它文件", 300),
            };
            Note("以 / 开头和结尾，如 /static/js/；留空时按原站路径保存");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (FilePathsPage)t;
                var vs = new[] { m.T1, m.T2, m.T3, m.T4, m.T5, m.T6 };
                for (var i = 0; i < vs.Length; i++) self.tbxs[i].Text = vs[i];
            };
            SetValue = (t, m) =>
            {
                var self = (FilePathsPage)t;
                // Index order matches tbxs and T1–T6: scripts, styles, background images, images,
                // fonts, other files.
                var vs = new string[6];
                for (var i = 0; i < vs.Length; i++)
                {
                    // Backslashes become slashes and both ends get '/': "static\js" becomes
                    // "/static/js/". Empty stays empty.
                    var v = self.tbxs[i].Text.Trim().Replace('\\', '/');
                    if (v.Length > 0)
                    {
                        if (!v.StartsWith("/")) v = "/" + v;
                        if (!v.EndsWith("/")) v += "/";
                    }
                    vs[i] = v;
                }
                m.T1 = vs[0]; m.T2 = vs[1]; m.T3 = vs[2]; m.T4 = vs[3]; m.T5 = vs[4]; m.T6 = vs[5];
                return new ConfigResult();
            };
        }
    }
}
