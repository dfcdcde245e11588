/*
 * Registers main-window menu items. ToolMenuEntry links a ToolStripMenuItem to a DownloadMode and
 * a factory for the page UserControl. FormMenuEntry links an item to a factory for a pop-up
 * BaseForm plus an optional hook to run on it. MenuRegistry keeps the two kinds in separate lists.
 */
using DwrUi.Forms;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    internal class MenuRegistry
    {
        /// <summary>
        /// 页面窗口按钮集合
        /// </summary>
        public List<ToolMenuEntry> MainMenus { get; set; }

        /// <summary>
        /// 弹窗窗口按钮集合
        /// </summary>
        public List<FormMenuEntry> FormMenus { get; set; }

        /// <summary>
        /// Mms and Fms are two-way aliases, so assigning through either name replaces the list seen
        /// by both.
        /// </summary>
        public List<ToolMenuEntry> Mms { get => this.MainMenus; set => this.MainMenus = value; }
        public List<FormMenuEntry> Fms { get => this.FormMenus; set => this.FormMenus = value; }
    }
    /// <summary>
    /// 主窗体页菜单
    /// </summary>
    internal class ToolMenuEntry
    {
        /// <summary>
        /// The factory is stored, not called, so no UserControl is created until PanelFactory is
        /// invoked.
        /// </summary>
        internal ToolMenuEntry(ToolStripMenuItem item, DownloadMode dte, Func<UserControl> uc)
        {
            this.PanelFactory = uc;
            this.Descriptor = dte;
            this.Item = item;
        }

        public Func<UserControl> PanelFactory { get; set; }

        /// <summary>
        /// 菜单
        /// </summary>
        public ToolStripMenuItem Item { get; set; }

        public DownloadMode Descriptor { get; set; }

        public DownloadMode Dte => this.Descriptor;
        public Func<UserControl> Uc => this.PanelFactory;
    }
    /// <summary>
    /// 主窗体弹出窗口菜单
    /// </summary>
    internal class FormMenuEntry
    {
        internal FormMenuEntry(ToolStripMenuItem item, Func<BaseForm> fm)
        {
            this.Item = item;
            this.Form = fm;
        }
        public Func<BaseForm> Form { get; set; }

        /// <summary>
        /// 菜单
        /// </summary>
        public ToolStripMenuItem Item { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned and must be checked before
        /// invoking.
        /// </summary>
        public Action<BaseForm> BeforeOpen  { get; set; }
    }
}
