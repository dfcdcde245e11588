using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 下载链接生成器：链接格式中的每个 (*) 依次由一条规则（PatternBuilderForm 中的字符与次数、字符串列表）展开，
    /// 得到全部链接；可保存为文本文件，或交给批量文件下载。
    /// </summary>
    [ToolboxItem(false)]
    internal class DownloadLinkGeneratorPanel : UserControl
    {
        /// <summary> 变量位置的记号 </summary>
        internal const string Mark = "(*)";

        /// <summary> 一次最多生成的链接数 </summary>
        internal const int Max = 100000;

        internal TextBox tbxUrl;
        internal ListBox lbxRules;
        internal Button btnRule;
        internal Button btnGen;
        internal TextBox tbxResult;
        internal Label lblCount;
        internal Button btnSave;
        internal Button btnDown;

        /// <summary> 规则窗口（关闭后只隐藏，规则行留在 PatternBuilderForm.Rows） </summary>
        internal PatternBuilderForm Grx { get; }

        public DownloadLinkGeneratorPanel()
        {
            InitializeComponent();
            // 以对话框打开，关闭后只隐藏（不释放），下次打开时规则还在
            Grx = new PatternBuilderForm(new List<RuleRow>());
            Disposed += (s, e) => { Grx.Dispose(); };

            btnRule.Click += (s, e) =>
            {
                if (FindForm() is BaseForm f) UiHelper.OpenChild(f, Grx, null, false);
                else Grx.ShowDialog();
                ShowRules();
            };
            btnGen.Click += (s, e) => { Gen(); };
            btnSave.Click += (s, e) => { Save(); };
            btnDown.Click += (s, e) =>
            {
                var urls = Urls();
                if (urls.Count == 0)
                {
                    FindForm()?.Message("请先生成链接", 1500);
                    return;
                }
                // 与批量文件下载相同：本面板换成下载面板
                Controls.Clear();
                Controls.Add(new DownloadPanel(urls));
            };
            tbxResult.SelectAllText();
        }

        private List<string> Urls()
        {
            return tbxResult.Lines.Where(p => !p.IsWhiteSpace()).ToList();
        }

        private void ShowRules()
        {
            lbxRules.Items.Clear();
            foreach (var m in PatternGrid.GetList(Grx))
            {
                lbxRules.Items.Add(Mark + "  " + m.CharDesc + (string.IsNullOrEmpty(m.LongDesc) ? "" : "，" + m.LongDesc));
            }
        }

        private void Gen()
        {
            var list = Generate(tbxUrl.Text.Trim(), PatternGrid.GetList(Grx), out var msg);
            if (list == null)
            {
                tbxResult.Text = "";
                lblCount.Text = "";
                FindForm()?.Message(msg, 2500);
                return;
            }
            tbxResult.Text = string.Join(Environment.NewLine, list);
            lblCount.Text = string.Format("共 {0} 个链接", list.Count);
        }

        private void Save()
        {
            var urls = Urls();
            if (urls.Count == 0)
            {
                FindForm()?.Message("请先生成链接", 1500);
                return;
            }
            using (var sfd = new SaveFileDialog { Filter = "文本文件|*.txt", FileName = "links.txt" })
            {
                if (sfd.ShowDialog(FindForm()) != DialogResult.OK) return;
                File.WriteAllLines(sfd.FileName, urls, new UTF8Encoding(false));
                FindForm()?.Success("已保存到：" + sfd.FileName, 1500);
            }
        }

        /// <summary>
        /// 由链接格式与规则行生成链接：第 i 个 (*) 换成第 i 条规则的每个取值（各规则的取值依次组合）；
        /// 格式中没有 (*) 时规则依次接在末尾。失败时返回 null，msg 为原因。
        /// </summary>
        internal static List<string> Generate(string pattern, List<RuleRow> rows, out string msg)
        {
            msg = null;
            if (pattern.IsWhiteSpace())
            {
                msg = "请输入链接格式";
                return null;
            }
            if (rows == null || rows.Count == 0)
            {
                msg = "请设置规则";
                return null;
            }

            var parts = pattern.Split(new[] { Mark }, StringSplitOptions.None).ToList();
            if (parts.Count == 1)
            {
                parts.AddRange(rows.Select(p => ""));
            }
            if (parts.Count - 1 != rows.Count)
            {
                msg = string.Format("链接格式中有 {0} 处 {1}，规则有 {2} 条，两者要一样多", parts.Count - 1, Mark, rows.Count);
                return null;
            }

            var values = new List<List<string>>();
            long total = 1;
            foreach (var row in rows)
            {
                var vs = Values(row, out msg);
                if (vs == null) return null;
                total *= Math.Max(vs.Count, 1);
                if (total > Max)
                {
                    msg = string.Format("链接数超过 {0} 个，请缩小范围", Max);
                    return null;
                }
                values.Add(vs);
            }

            var result = new List<string> { parts[0] };
            for (var i = 0; i < values.Count; i++)
            {
                var next = new List<string>(result.Count * Math.Max(values[i].Count, 1));
                foreach (var head in result)
                {
                    foreach (var v in values[i])
                    {
                        next.Add(head + v + parts[i + 1]);
                    }
                }
                result = next;
            }
            return result;
        }

        /// <summary>
        /// 一条规则的全部取值：字符串列表为其各行；字符与次数为字符集中字符的各种排列（次数须有上限）。
        /// </summary>
        internal static List<string> Values(RuleRow row, out string msg)
        {
            msg = null;
            if (row.Strings != null)
            {
                return row.Strings.Texts?.ToList() ?? new List<string>();
            }
            if (row.CharSet != null && row.Repeat != null)
            {
                int min, max;
                switch (row.Repeat.Rd)
                {
                    case 3: min = 0; max = 1; break;
                    case 4: min = max = row.Repeat.N; break;
                    case 6: min = row.Repeat.N; max = row.Repeat.M; break;
                    default:
                        msg = string.Format("“{0}”的次数没有上限，不能生成链接", row.SimDesc);
                        return null;
                }
                var chars = Chars(row.CharSet.Code);
                if (chars.Count == 0)
                {
                    msg = string.Format("“{0}”没有可用的字符", row.SimDesc);
                    return null;
                }
                long count = 0;
                for (var n = min; n <= max; n++)
                {
                    count += (long)Math.Pow(chars.Count, n);
                    if (count > Max)
                    {
                        msg = string.Format("链接数超过 {0} 个，请缩小范围", Max);
                        return null;
                    }
                }
                var list = new List<string>();
                for (var n = min; n <= max; n++)
                {
                    var level = new List<string> { "" };
                    for (var k = 0; k < n; k++)
                    {
                        level = level.SelectMany(p => chars.Select(c => p + c)).ToList();
                    }
                    list.AddRange(level);
                }
                return list;
            }
            msg = string.Format("“{0}”不能生成链接（只能用字符与次数、字符串）", row.SimDesc ?? row.CharDesc);
            return null;
        }

        /// <summary>
        /// 字符类代码（如 [0-9]、[a-z_]）所含的可见 ASCII 字符，按编码顺序。
        /// </summary>
        internal static List<char> Chars(string code)
        {
            var reg = new Regex("^(?:" + code + ")$");
            var list = new List<char>();
            for (var c = (char)33; c < 127; c++)
            {
                if (reg.IsMatch(c.ToString())) list.Add(c);
            }
            return list;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            var font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            var lblUrl = new Label { Text = "链接格式", AutoSize = true, Location = new Point(30, 24) };
            tbxUrl = new TextBox { Name = "tbxUrl", Location = new Point(110, 20), Size = new Size(760, 25) };
            var lblTip = new Label
            {
                Text = "用 (*) 标出变化的部分，按顺序由规则生成，如 http://www.example.com/list_(*).html；没有 (*) 时规则接在末尾",
                AutoSize = true,
                ForeColor = Color.DarkGray,
                Location = new Point(110, 50),
            };
            btnRule = new Button { Name = "btnRule", Text = "设置规则", Location = new Point(880, 18), Size = new Size(110, 30) };
            lbxRules = new ListBox { Name = "lbxRules", Location = new Point(110, 76), Size = new Size(760, 100) };
            btnGen = new Button { Name = "btnGen", Text = "生成链接", Location = new Point(880, 76), Size = new Size(110, 30) };
            tbxResult = new TextBox
            {
                Name = "tbxResult",
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                Location = new Point(30, 190),
                Size = new Size(960, 380),
            };
            lblCount = new Label { Name = "lblCount", AutoSize = true, Location = new Point(30, 586) };
            btnSave = new Button { Name = "btnSave", Text = "保存为文本文件", Location = new Point(720, 580), Size = new Size(130, 30) };
            btnDown = new Button { Name = "btnDown", Text = "下载这些链接", Location = new Point(860, 580), Size = new Size(130, 30) };

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = font;
            Controls.AddRange(new Control[] { lblUrl, tbxUrl, lblTip, btnRule, lbxRules, btnGen, tbxResult, lblCount, btnSave, btnDown });
            Name = "Gul";
            Size = new Size(1018, 634);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
