/*
 * Pairs a compiled System.Text.RegularExpressions.Regex with a text string; both are plain
 * settable properties with no validation.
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
    /// 编译结果
    /// </summary>
    internal class CompiledRegex
    {
        public System.Text.RegularExpressions.Regex Regex { get; set; }
        public string Text { get; set; }
    }
}
