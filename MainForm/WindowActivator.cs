using System;
using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 窗口状态：把窗口放到前面并激活。
    /// </summary>
    internal static class WindowActivator
    {
        internal static void Activate(IntPtr handle)
        {
            // FromHandle gives null for a handle that is not a control of this process, and then
            // nothing happens.
            if (Control.FromHandle(handle) is Form f)
            {
                // The form is restored first, because bringing a minimized form to the front
                // leaves it minimized.
                if (f.WindowState == FormWindowState.Minimized) f.WindowState = FormWindowState.Normal;
                f.BringToFront();
                f.Activate();
            }
        }
    }
}
