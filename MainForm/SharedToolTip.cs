using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 全程序共用的一个提示框。
    /// </summary>
    internal class SharedToolTip
    {
        /// <summary>
        /// One ToolTip serves the whole program, so Style settings apply to every caller.
        /// </summary>
        private readonly ToolTip _tip = new ToolTip();

        internal static SharedToolTip Object { get; } = new SharedToolTip();

        /// <summary>
        /// 样式：显示时长、延迟，窗口不活动时也显示
        /// </summary>
        internal void Style(int autoPop, int initial)
        {
            _tip.AutoPopDelay = autoPop;
            _tip.InitialDelay = initial;
            _tip.ReshowDelay = initial;
            _tip.ShowAlways = true;
        }

        /// <summary>
        /// 在控件或菜单项下方显示提示文字
        /// </summary>
        internal void Show(object sender, string msg)
        {
            if (string.IsNullOrEmpty(msg)) return;
            // Nothing is shown for a control that is not yet in a window, a menu item without an
            // owner, or any other sender.
            if (sender is Control c && c.TopLevelControl != null)
            {
                _tip.Show(msg, c, 0, c.Height + 2, _tip.AutoPopDelay);
            }
            else if (sender is ToolStripItem item && item.Owner != null)
            {
                // Bounds are relative to the owning strip, so the tip goes 2px below the item.
                var b = item.Bounds;
                _tip.Show(msg, item.Owner, b.Left, b.Bottom + 2, _tip.AutoPopDelay);
            }
        }
    }
}
