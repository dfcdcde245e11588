using DwrUtility;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 其他功能状态
    /// </summary>
    internal class BackgroundRunner
    {
        private static int Rv { get; set; }
        internal static bool IsRunning => Rv > 0;

        internal static void Run(System.Action action, DownloadMode t)
        {
            try
            {
                // Rv holds the running task type so IsRunning can report that work is in progress. It
                // is reset to 0 whether the action finishes or throws, and exceptions are
                // swallowed. The field is a single static value, so overlapping runs overwrite
                // each other.
                Rv = (int)t;
                action.Invoke();
                Rv = 0;
            }
            catch (System.Exception)
            {
                Rv = 0;
            }
        }

        internal static void Run(System.Action<System.ComponentModel.DoWorkEventArgs> action, System.ComponentModel.DoWorkEventArgs e, DownloadMode t)
        {
            try
            {
                Rv = (int)t;
                action.Invoke(e);
                Rv = 0;
            }
            catch (System.Exception)
            {
                Rv = 0;
            }
        }
    }

    /// <summary>
    /// TreView节点
    /// </summary>
    internal class SettingsTreeBuilder
    {
        /// <summary>
        /// 核心
        /// </summary>
        /// <param name="list"></param>
        /// <param name="nodes"></param>
        /// <param name="ucs"></param>
        internal static void Generate(List<PageNode> list, out TreeNode[] nodes, out List<IUserControl> ucs)
        {
            List<TreeNode> tnx = new List<TreeNode>();
            ucs = new List<IUserControl>();
            Node(ref tnx, ucs, list);
            nodes = tnx.ToArray();
        }

        /// <summary>
        /// 数据处理
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="ucs"></param>
        /// <param name="list"></param>
        private static void Node(ref List<TreeNode> nodes, List<IUserControl> ucs, List<PageNode> list)
        {
            foreach (var item in list)
            {
                var tnx = Get(item, ucs);
                if (tnx != null)
                {
                    nodes.Add(tnx);
                }
            }
        }

        /// <summary>
        /// 单个节点处理
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ucs"></param>
        /// <returns></returns>
        private static TreeNode Get(PageNode item, List<IUserControl> ucs)
        {
            // A group with no non-null children yields no node at all, so empty groups are removed
            // from the tree.
            TreeNode[] nodes = item.Childs.Select(p => GetNext(p, ucs)).Where(p => p != null).ToArray();
            if (nodes.Length == 0) return null;

            // The group node takes the name of its first child, so a lookup by the group's name
            // lands on that child's page.
            TreeNode tnz = new TreeNode(item.Text, nodes) { Name = nodes.First().Name };
            tnz.ExpandAll();
            return tnz;
        }

        /// <summary>
        /// 子节点
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ucs"></param>
        /// <returns></returns>
        private static TreeNode GetNext(PageNode item, List<IUserControl> ucs)
        {
            if (item == null) return null;
            // Each page control is registered once per name, even when several nodes share it.
            if (item.Uc != null && !ucs.Exists(p => p.Name.IsEqual(item.Name)))
            {
                ucs.Add(item.Uc);
            }
            TreeNode tnz = new TreeNode(item.Text) { Name = item.Name };
            tnz.ExpandAll();
            return tnz;
        }
    }

    /// <summary>
    /// 控件默认
    /// </summary>
    internal class DefaultValueControls
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public TextBox A { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public TextBox B { get; set; }
        /// <summary>
        /// 删除
        /// </summary>
        public ComboBox C { get; set; }
        /// <summary>
        /// 默认
        /// </summary>
        public ComboBox D { get; set; }
        /// <summary>
        /// 分组
        /// </summary>
        public ComboBox E { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public ComboBox F { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public CheckBox G { get; set; }
        /// <summary>
        /// 拷贝后设置为激活编辑框
        /// </summary>
        public CheckBox H { get; set; }
        /// <summary>
        /// 本地目录
        /// </summary>
        public TextBox J { get; set; }
        /// <summary>
        /// 下载框
        /// </summary>
        public ComboBox K { get; set; }
    }

    internal class DefaultValueLoader
    {
        internal static void Load(DefaultValueControls c)
        {
            var m = SharedState.C;
            if (m == null) return;

            if (c.A != null) c.A.Text = m.A1.ToString();
            if (c.B != null) c.B.Text = m.A2.ToString();
            // Booleans map to combo index 1 for true and 0 for false, so these combos must list
            // their items in that order.
            if (c.C != null) c.C.SelectedIndex = m.A3 ? 1 : 0;
            if (c.D != null) c.D.SelectedIndex = m.A4 ? 1 : 0;
            if (c.E != null)
            {
                // Text is set after SelectedValue, so the value still shows when it is not among
                // the bound items.
                c.E.SelectedValue = m.A5;
                c.E.Text = m.A5;
            }
            if (c.F != null)
            {
                c.F.SelectedValue = m.A6;
                c.F.Text = m.A6.ToString();
            }
            if (c.G != null) c.G.Checked = m.A7;
            if (c.H != null) c.H.Checked = m.A8;
            if (c.J != null)
            {
                // The stored directory is used only if it still exists. Otherwise the field falls
                // back to DataFolderTrimmed combined with the WebsiteFolder folder name.
                if (!m.A10.IsWhiteSpace() && System.IO.Directory.Exists(m.A10))
                    c.J.Text = m.A10;
                else c.J.Text = Common.AppSettings.DataFolderTrimmed + "\\" + Common.FormTexts.WebsiteFolder;
            }
        }
    }
}
