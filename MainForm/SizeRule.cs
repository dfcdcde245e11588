using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 带宽上限
    /// </summary>
    internal class SizeRule
    {
        /// <summary>
        /// 带宽上限大小（字符）
        /// </summary>
        public String SizeText { get; set; }
        /// <summary>
        /// 带宽速度标记
        /// </summary>
        public Decimal Speed { get; set; }
    }

}
