using System;
using System.Windows.Forms;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 定时器模块
    /// </summary>
    class ElapsedTimer
    {
        private Timer Tm { get; }

        internal ElapsedTimer(Label lbl)
        {
            Tm = new Timer();
            Tm.Tick += (a, b) =>
            {
                // Tag holds the start time set when the timer was built, so each tick shows the
                // time elapsed since construction.
                var start = (DateTime)((Timer)a).Tag;
                var end = DateTime.Now;
                lbl.Text = WebResourceHelper.FormatElapsedTime(start, end);
            };
            Tm.Tag = DateTime.Now;
            Tm.Interval = 200;
            Tm.Enabled = true;
        }

        /// <summary>
        /// 释放定时器资源
        /// </summary>
        internal void Stop()
        {
            // Once disposed the timer cannot be restarted; a new ElapsedTimer must be created.
            Tm.Enabled = false; Tm.Dispose();
        }
    }
}
