using System.Windows.Forms;
using DwrUtility.Maths;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 主窗体状态栏：每秒取一次下载的字节数（TrafficMeter），显示下载速度和下载合计。
    /// </summary>
    internal static class TrafficStatus
    {
        /// <summary>
        /// This is static, so the total keeps growing for the life of the process, across Start
        /// calls.
        /// </summary>
        private static decimal Total { get; set; }

        internal static void Start(MainWindow self)
        {
            // A Windows Forms timer ticks on the UI thread, so the status labels are set directly.
            var timer = new Timer { Interval = 1000 };
            timer.Tick += (s, e) =>
            {
                var kb = TrafficMeter.TakeKilobytes();
                Total += kb;
                self.tsslSpeed.Text = $"下载速度：{kb}K/s";
                self.tsslCount.Text = $"下载合计：{Size(Total)}";
            };
            self.FormClosed += (s, e) => timer.Dispose();
            timer.Start();
        }

        /// <summary>
        /// 千字节数写成 B、K、M、G
        /// </summary>
        private static string Size(decimal kb)
        {
            if (kb <= 0) return "0B";
            if (kb < 1024) return kb + "K";
            // For example, 1536 K becomes 1536 / 1024 = 1.5 before rounding to two places and gets
            // an M.
            if (kb < 1024 * 1024) return MathHelper.ToRoundUp(kb / 1024, 2) + "M";
            return MathHelper.ToRoundUp(kb / 1024 / 1024, 2) + "G";
        }
    }
}
