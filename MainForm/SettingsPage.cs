using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 配置选项中按名称查找的设置页的共同部分：控件自上而下排列在若干分组中，
    /// 子类在构造函数里建控件，并给出 InitData（载入）与 SetValue（验证并写回）。
    /// </summary>
    [ToolboxItem(false)]
    internal class SettingsPage : UserControl, IUserControl
    {
        /// <summary>
        /// Lx is where a row starts: the label, or the control itself when there is no label. Cx is
        /// where a labelled control starts.
        /// </summary>
        private const int Lx = 38;
        private const int Cx = 150;
        private int _top = 3;
        private GroupBox _gbx;
        /// <summary>
        /// This is the y of the next row inside the current group. Group resets it to 28, below the
        /// caption.
        /// </summary>
        private int _y;

        public Action<IUserControl, SiteSettings, bool> InitData { get; set; }

        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; }

        protected SettingsPage(string name)
        {
            // This is paired with ResumeLayout in Done. A subclass must call Done once, after its
            // last control, or layout stays suspended.
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Name = name;
            Size = new Size(723, 580);
        }

        /// <summary> 控件建完后调用 </summary>
        protected void Done()
        {
            EndGroup();
            Controls.AddTip();
            ResumeLayout(false);
            PerformLayout();
        }

        private void EndGroup()
        {
            if (_gbx == null) return;
            // _y has already moved past the last row plus its 10px gap, so 12 more gives the
            // bottom margin. Example: one 21-high input gives _y 28 → 59, so the height is 71.
            _gbx.Height = _y + 12;
            // The next group starts 8px below this one.
            _top = _gbx.Bottom + 8;
            _gbx = null;
        }

        /// <summary> 新的分组 </summary>
        protected GroupBox Group(string text)
        {
            // The open group is closed first so its height is final before the next group is
            // placed.
            EndGroup();
            _gbx = new GroupBox { Text = text, Location = new Point(3, _top), Size = new Size(717, 40) };
            Controls.Add(_gbx);
            _y = 28;
            return _gbx;
        }

        /// <summary>
        /// Group must be called before any row helper. Otherwise _gbx is null and this throws.
        /// </summary>
        private void Row(Control c, string label, int height)
        {
            if (label != null)
            {
                // The label is 3px lower so its text lines up with a 21-high box.
                _gbx.Controls.Add(new Label { Text = label, AutoSize = true, Location = new Point(Lx, _y + 3) });
                c.Location = new Point(Cx, _y);
            }
            else
            {
                c.Location = new Point(Lx, _y);
            }
            _gbx.Controls.Add(c);
            _y += height + 10;
        }

        protected CheckBox Check(string text)
        {
            var c = new CheckBox { Text = text, AutoSize = true };
            Row(c, null, 16);
            return c;
        }

        protected TextBox Input(string label, int width = 500)
        {
            var t = new TextBox { Size = new Size(width, 21) };
            Row(t, label, 21);
            return t;
        }

        protected TextBox Lines(string label, int height)
        {
            // The right edges meet near x 680: unlabelled 38 + 640, labelled 150 + 530.
            var t = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, WordWrap = false, AcceptsReturn = true, Size = new Size(label == null ? 640 : 530, height) };
            Row(t, label, height);
            return t;
        }

        protected NumericUpDown Number(string label, int min, int max)
        {
            var n = new NumericUpDown { Minimum = min, Maximum = max, Size = new Size(100, 21) };
            Row(n, label, 21);
            return n;
        }

        /// <summary> 下拉选择，SelectedValue 为 int </summary>
        protected ComboBox Choice(string label, params KeyValuePair<int, string>[] items)
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(260, 20) };
            Row(c, label, 20);
            // 未放进窗体时也能按 SelectedValue 取值、选中
            c.BindingContext = new BindingContext();
            c.DisplayMember = "Value";
            c.ValueMember = "Key";
            c.DataSource = new List<KeyValuePair<int, string>>(items);
            return c;
        }

        /// <summary> 个数方式（ItemCountOption） </summary>
        protected ComboBox CountChoice(string label)
        {
            var items = new List<KeyValuePair<int, string>>();
            foreach (var p in DwrUtility.EnumHelper.GetValueDescriptionDict<ItemCountOption>()) items.Add(Item(p.Key, p.Value));
            return Choice(label, items.ToArray());
        }

        protected static KeyValuePair<int, string> Item(int value, string text)
        {
            return new KeyValuePair<int, string>(value, text);
        }

        /// <summary> 文本文件路径：文本框与“浏览”按钮 </summary>
        protected TextBox FileBox(string label, string filter = "文本文件|*.txt|所有文件|*.*")
        {
            var t = new TextBox { Size = new Size(440, 21) };
            // The row's y is taken before Row advances _y, so the button stays on the text box's
            // row.
            var y = _y;
            Row(t, label, 21);
            // The button sits at 600, 10px right of the 440-wide box that starts at 150.
            var b = new Button { Text = "浏览", Location = new Point(Cx + 450, y - 1), Size = new Size(60, 23) };
            b.Click += (s, e) =>
            {
                using (var ofd = new OpenFileDialog { Filter = filter })
                {
                    if (ofd.ShowDialog(FindForm()) == DialogResult.OK) t.Text = ofd.FileName;
                }
            };
            _gbx.Controls.Add(b);
            return t;
        }

        protected Label Note(string text)
        {
            var l = new Label { Text = text, AutoSize = true, ForeColor = Color.DarkGray };
            Row(l, null, 12);
            return l;
        }

        protected static int Value(ComboBox c)
        {
            // This is 0 when nothing is selected or the value is not an int.
            return c.SelectedValue is int v ? v : 0;
        }

        protected static void Set(ComboBox c, int v)
        {
            c.SelectedValue = v;
            // 保存的值不在列表中时选第一项
            if (c.SelectedIndex < 0 && c.Items.Count > 0) c.SelectedIndex = 0;
        }

        protected static int Value(NumericUpDown n)
        {
            // Any fraction is dropped.
            return (int)n.Value;
        }

        protected static void Set(NumericUpDown n, int v)
        {
            // Setting Value outside Minimum..Maximum throws, so the saved value is clamped first.
            // Example: range 1..10 and v = 50 gives 10.
            n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, v));
        }

        /// <summary> 验证失败：提示并定位到文本框 </summary>
        protected static ConfigResult Fail(string msg, TextBox tbx)
        {
            return new ConfigResult(msg) { InputBox = tbx };
        }

        /// <summary> 文件路径为空或存在时为 null，否则为失败结果 </summary>
        protected static ConfigResult CheckFile(TextBox tbx)
        {
            var p = tbx.Text.Trim();
            // An empty or blank path counts as valid, so the file is optional.
            if (p.Length == 0 || System.IO.File.Exists(p)) return null;
            return Fail("文件不存在：" + p, tbx);
        }
    }
}
