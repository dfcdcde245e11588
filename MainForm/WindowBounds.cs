/*
 * Records a rectangle as width, height, left and top integers; there are no range checks, so zero
 * or negative values are stored as given.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 文件夹大小宽高
    /// </summary>
    internal class WindowBounds
    {
        public int Width
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }
        public int Left { get; set; }
        public int Top { get; set; }
    }
}
