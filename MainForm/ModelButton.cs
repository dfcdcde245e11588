/*
 * Pairs a Button with a ToolMenuEntry so code holding the button can reach its menu definition.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    internal class ModelButton
    {
        public ToolMenuEntry Definition { get; set; }
        public Button Btn { get; set; }
    }
}
