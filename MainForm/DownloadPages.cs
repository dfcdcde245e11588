using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary> 标签链接：按“选择器:属性”另外识别的链接（C1） </summary>
    internal class TagLinksPage : SettingsPage
    {
        /// <summary> 种类（TagLinkRule.C2）与对应的输入框 </summary>
        private readonly List<KeyValuePair<int, TextBox>> boxes = new List<KeyValuePair<int, TextBox>>();

        public TagLinksPage() : base("Sag")
        {
            Group("标签链接");
            Note("每行一条，格式为“选择器:属性”，如 div.item:data-href");
            boxes.Add(new KeyValuePair<int, TextBox>(Limits.LimitOne, Lines("网页链接", 90)));
            boxes.Add(new KeyValuePair<int, TextBox>(Limits.LimitTwo, Lines("图片", 90)));
            boxes.Add(new KeyValuePair<int, TextBox>(Limits.E, Lines("图片（srcset）", 90)));
            boxes.Add(new KeyValuePair<int, TextBox>(Limits.P, Lines("脚本", 90)));
            Done();

            InitData = (t, m, b) =>
            {
                foreach (var kv in ((TagLinksPage)t).boxes)
                {
                    kv.Value.Text = string.Join(Environment.NewLine, (m.C1 ?? new List<TagLinkRule>()).Where(p => p.C2 == kv.Key).Select(p => p.C3));
                }
            };
            SetValue = (t, m) =>
            {
                var list = new List<TagLinkRule>();
                foreach (var kv in ((TagLinksPage)t).boxes)
                {
                    foreach (var line in kv.Value.Lines.Select(p => p.Trim()).Where(p => p.Length > 0).Distinct())
                    {
                        var ps = line.Split(':');
                        if (ps.Length != 2 || ps[0].Trim().Length == 0 || ps[1].Trim().Length == 0)
                            return Fail("格式应为“选择器:属性”：" + line, kv.Value);
                        list.Add(new TagLinkRule { C2 = kv.Key, C3 = ps[0].Trim() + ":" + ps[1].Trim() });
                    }
                }
                m.C1 = list;
                return new ConfigResult();
            };
        }
    }

    /// <summary> 排除文件：不下载的扩展名（J2）、保存哪些网页中的图片（J1） </summary>
    internal class ExcludeFilesPage : SettingsPage
    {
        internal readonly TextBox tbxJ2;
        internal readonly ComboBox cbxJ1;

        public ExcludeFilesPage() : base("Ecd")
        {
            Group("排除文件");
            tbxJ2 = Input("不下载的扩展名");
            Note("多个用 | 分隔，如 zip|rar|exe");
            cbxJ1 = Choice("保存图片的网页", Item((int)PictureSaving.PageScope.A1, "所有网页"), Item((int)PictureSaving.PageScope.A2, "第 1 层以外的网页"), Item((int)PictureSaving.PageScope.A3, "只有第 1 层网页"), Item((int)PictureSaving.PageScope.A4, "都不保存"));
            Done();

            InitData = (t, m, b) =>
            {
                var self = (ExcludeFilesPage)t;
                self.tbxJ2.Text = m.J2;
                Set(self.cbxJ1, m.J1);
            };
            SetValue = (t, m) =>
            {
                var self = (ExcludeFilesPage)t;
                var exts = self.tbxJ2.Text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Trim().TrimStart('.').ToLower()).Where(p => p.Length > 0).Distinct();
                m.J2 = string.Join("|", exts);
                m.J1 = Value(self.cbxJ1);
                return new ConfigResult();
            };
        }
    }

    /// <summary> 线程速度：同时下载数、限速 </summary>
    internal class ThreadSpeedPage : SettingsPage
    {
        internal readonly NumericUpDown nudN2;
        internal readonly NumericUpDown nudN1;

        public ThreadSpeedPage() : base("Srq")
        {
            Group("线程速度");
            nudN2 = Number("同时下载数", 1, 100);
            nudN1 = Number("限速（KB/秒）", 0, 1024000);
            Note("限速为 0 时不限速；试用版按试用的速度下载");
            Done();

            InitData = (t, m, b) =>
            {
                var self = (ThreadSpeedPage)t;
                Set(self.nudN2, m.N2);
                Set(self.nudN1, m.N1);
            };
            SetValue = (t, m) =>
            {
                var self = (ThreadSpeedPage)t;
                m.N2 = Value(self.nudN2);
                m.N1 = Value(self.nudN1);
                return new ConfigResult();
            };
        }
    }
}
