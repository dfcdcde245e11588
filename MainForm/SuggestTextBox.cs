using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 带联想列表的文本框：输入当前行时，在下方列出 Values 中包含该文字的项；上下键选择，
    /// 回车（EnterKey）或双击把选中项换成当前行，Esc 关闭列表。
    /// </summary>
    [ToolboxItem(true)]
    internal class SuggestTextBox : TextBox
    {
        /// <summary>
        /// 联想的候选项
        /// </summary>
        internal List<string> Values { get; set; } = new List<string>();

        internal ListBox ListBox { get; }

        public SuggestTextBox()
        {
            this.ListBox = new ListBox { Visible = false, IntegralHeight = true, Height = 96 };
            this.ListBox.DoubleClick += (s, e) => this.EnterKey();
            this.TextChanged += (s, e) => this.Suggest();
            this.KeyDown += (s, e) =>
            {
                // Keys are only taken while the list is visible. Enter is handled by the form's
                // ProcessCmdKey.
                if (!this.ListBox.Visible) return;
                if (e.KeyCode == Keys.Down && this.ListBox.SelectedIndex < this.ListBox.Items.Count - 1)
                {
                    this.ListBox.SelectedIndex++;
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Up && this.ListBox.SelectedIndex > 0)
                {
                    this.ListBox.SelectedIndex--;
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    this.ListBox.Visible = false;
                    e.Handled = true;
                }
            };
            this.Leave += (s, e) =>
            {
                // Keep the list open when focus moved into it, for example on a click, so a
                // double-click can still pick an item.
                if (!this.ListBox.Focused) this.ListBox.Visible = false;
            };
        }

        /// <summary>
        /// 当前行（光标所在行）的行号
        /// </summary>
        private int LineIndex => this.GetLineFromCharIndex(this.SelectionStart);

        private void Suggest()
        {
            var lines = this.Lines;
            var i = this.LineIndex;
            var word = i >= 0 && i < lines.Length ? lines[i].Trim() : "";
            // An empty or blank line shows no list. An exact, case-sensitive match is left out, so
            // a line that already equals a value offers nothing.
            var items = word.Length == 0 ? new List<string>() : this.Values.Where(p => p.IndexOf(word, System.StringComparison.OrdinalIgnoreCase) >= 0 && p != word).ToList();
            if (items.Count == 0)
            {
                this.ListBox.Visible = false;
                return;
            }

            // The list is moved into the parent once, so it can overlap sibling controls. Left and
            // Bottom are parent coordinates, so it sits directly under the box.
            if (this.ListBox.Parent != this.Parent && this.Parent != null)
            {
                this.Parent.Controls.Add(this.ListBox);
            }
            this.ListBox.Items.Clear();
            this.ListBox.Items.AddRange(items.Cast<object>().ToArray());
            this.ListBox.SelectedIndex = 0;
            this.ListBox.SetBounds(this.Left, this.Bottom, this.Width, this.ListBox.Height);
            this.ListBox.Visible = true;
            this.ListBox.BringToFront();
        }

        /// <summary>
        /// 用列表中选中的项替换当前行，并关闭列表
        /// </summary>
        internal void EnterKey()
        {
            if (this.ListBox.SelectedItem == null)
            {
                this.ListBox.Visible = false;
                return;
            }

            var lines = this.Lines.ToList();
            var i = this.LineIndex;
            var value = this.ListBox.SelectedItem.ToString();
            if (i >= 0 && i < lines.Count) lines[i] = value;
            else lines.Add(value);
            // Assigning Lines raises TextChanged, which runs Suggest again. The list comes back
            // only if other values still contain the chosen text.
            this.ListBox.Visible = false;
            this.Lines = lines.ToArray();
            // Worked example with a two-character NewLine and lines "ab", "cde", i = 1: (2+2) +
            // (3+2) - 2 = 7, which puts the caret at the end of "cde". For i = -1 the sum is 0 - 2
            // = -2, and Max clamps it to 0.
            var pos = lines.Take(i + 1).Sum(p => p.Length + System.Environment.NewLine.Length) - System.Environment.NewLine.Length;
            this.SelectionStart = System.Math.Max(0, pos);
            this.Focus();
        }
    }
}
