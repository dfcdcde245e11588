using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 查询页的输入控件：页面、域名框、页数框、查询按钮。
    /// </summary>
    internal class QueryInputControls
    {
        public UserControl T { get; set; }
        public TextBox A { get; set; }
        public TextBox B { get; set; }
        public Button C { get; set; }
    }

    /// <summary>
    /// 查询页输入控件的默认行为：提示文字，双击或 Ctrl+A 全选，页数只能输入数字，域名框回车即查询。
    /// </summary>
    internal static class QueryInputSetup
    {
        internal static void Bind(QueryInputControls m)
        {
            m.A.SelectAllText("输入要查询收录的域名，例如 www.example.com");
            m.B.SelectAllText(Gv.A19 ? "查询的结果页数" : "查询的结果页数（试用版只查询前 2 页）");
            m.B.KeyPress += (s, e) =>
            {
                // Control characters pass so Backspace and similar keys still work; every other
                // non-digit key is swallowed.
                if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar)) e.Handled = true;
            };
            m.A.KeyUp += (s, e) =>
            {
                // Enter queries only while the button is enabled, just like a click.
                if (e.KeyCode == Keys.Enter && m.C.Enabled) m.C.PerformClick();
            };
            // Moving the mouse onto the page puts the cursor in the domain box.
            m.T.MouseEnter += (s, e) => m.A.Focus();
        }
    }
}
