/*
 * Bundles the panel, controls and callbacks needed when moving to another page, together with the
 * DownloadMode in effect. It holds references only and runs none of its delegates itself.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 涉及到其他页面时所需的参数
    /// </summary>
    internal class WizardStep
    {
        /// <summary>
        /// 其他页面
        /// </summary>
        public UserControl Panel { get; set; }
        /// <summary>
        /// 选择数据库完成后按钮网页重新加载等操作
        /// </summary>
        public Action Finish { get; set; }
        /// <summary>
        /// 加载时要重新初始化的文本框
        /// </summary>
        public TextBoxBase InputBox { get; set; }
        /// <summary>
        /// 加载时要重新初始化点击按钮
        /// </summary>
        public Button Btn { get; set; }
        /// <summary>
        /// 加载时要重新初始化文本框及点击按钮方法
        /// </summary>
        public Func<bool> Next { get; set; }
        /// <summary>
        /// 个别数据库下，重加载切换站点时需要清空的数据
        /// </summary>
        public Control Clear { get; set; }

        public Label StatusLabel { get; set; }
        public DownloadMode Descriptor { get; set; }

        // ControlBinder.SetBtnInputModel 读取的名称
        public UserControl Uc => this.Panel;
        /// <summary>
        /// These read-only aliases forward to the full-named properties; DownloadLicense returns
        /// Finish, so both names reach the same action.
        /// </summary>
        public TextBoxBase Tbx => this.InputBox;
        public Label Lbl => this.StatusLabel;
        public DownloadMode Dte => this.Descriptor;
        public Action DownloadLicense => this.Finish;
    }
}
