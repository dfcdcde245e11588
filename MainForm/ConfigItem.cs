/*
 * Holds one configuration entry: an index range, a frequency, an enabled flag, a mode string, a
 * validation result and a string list, all as plain settable properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 已设置的页数及列表多出的部分
    /// </summary>
    internal class ConfigItem
    {
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }
        public int Frequency { get; set; }
        public bool Enabled { get; set; }
        public String Mode { get; set; }
        public ConfigResult Validation { get; set; }

        public List<string> List { get; set; }
    }

}
