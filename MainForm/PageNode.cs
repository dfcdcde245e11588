/*
 * Builds a navigation tree: each node has a name, display text, the IUserControl panel it shows
 * and its child nodes.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 导航窗体树
    /// </summary>
    internal class PageNode
    {
        public IUserControl OptionPanel { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Uc is a two-way alias of OptionPanel; Childs stays null unless assigned.
        /// </summary>
        public IUserControl Uc { get => this.OptionPanel; set => this.OptionPanel = value; }
        public string Text { get; set; }
        public List<PageNode> Childs { get; set; }

    }
}
