/*
 * Keeps a regular expression pattern as text along with four option flags; nothing here compiles
 * the pattern or maps the flags to RegexOptions.
 */
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 保留查询条件
    /// </summary>
    internal class RegexCondition
    {
        public string Regex { get; set; }
        public bool Global { get; set; }
        public bool IgnoreCase { get; set; }
        public bool Multiline { get; set; }
        public bool SingleLine { get; set; }
    }
}
