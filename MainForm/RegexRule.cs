/*
 * Pairs a pattern string with a list of text strings; the list is not created here, so it is null
 * until assigned.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 符合条件的表达式
    /// </summary>
    internal class RegexRule
    {
        public string Regex { get; set; }
        public List<string> Text { get; set; }
    }

}
