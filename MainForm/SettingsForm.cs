using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using ZalmenexUtility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary> 系统设置窗体 </summary>
    [ToolboxItem(false)]
    internal class SettingsForm : ZalmenexUi.Forms.BaseForm
    {
        #region "属性"

        /// <summary> 数据层 </summary>
        private static readonly SettingsStore<SiteSettings> Da = new SettingsStore<SiteSettings>();

        /// <summary> 选择的节点 </summary>
        private TreeNode Sn { get; set; }

        /// <summary> UC控件列表 </summary>
        private List<IUserControl> Ucs { get; set; }

        /// <summary> 节点数组 </summary>
        public TreeNode[] Ns { get; set; }

        #endregion

        #region "数据配置"

        /// <summary> 加载数据 </summary>
        private void InitData()
        {
            TreeNode[] ns;
            List<IUserControl> us;
            var topNs = new List<PageNode> { Ant("系统设置", new[] { Ant<DefaultsPage>("系统设置"), Ant<RequestHeadersPage>("请求报文"), Ant<StatusCodesPage>("状态代码"), Ant<UserAgentPage>("自定义UA"), Ant<FilePathsPage>("文件路径") }),
                    Ant("捕获链接", new[] { Ant<TagLinksPage>("标签链接"), Ant<RecognitionSettingsPanel>("识别链接"), Ant<BrokenLinkPanel>("失效链接") }),
                    Ant("下载设置", new[] { Ant<ExcludeFilesPage>("排除文件"), Ant<ThreadSpeedPage>("线程速度"), Ant<ResumeOptionsPanel>("断点续下") }),
                    Ant("代码处理", new[] { Ant<RemoveCodePage>("删除代码"),Ant<ObfuscateTextPage>("编码转换"), Ant<RemoveDomainPage>("移除域名"),Ant<CanonicalTagPanel>("插入代码",MemorySlot.HtmlrgxM),Ant<CustomCodePage>("插入自定义代码",MemorySlot.HtmlrCpy),Ant<TagAttributesPage>("标签添加属性") }),
                    Ant("文字处理", new[] { Ant<MatchReplacePage>("匹配替换"), Ant<RandomReplacePage>("随机替换"), Ant<FindInsertPage>("查找插入"), Ant<RandomInsertPage>("随机插入",MemorySlot.RdinsM), Ant<TdkReplacePage>("替换TKD",MemorySlot.TkdrpM), Ant<OutboundLinksPage>("添加外链"), Ant<KeywordLinkPanel>("关键词加链接") }),
                    Ant("网页翻译", new[] { Ant<ChineseConvertPage>("简繁互译"), Ant<TranslatePage>("英中翻译") }),
                    Ant("执行完毕", new[] { Ant<OutputFilesPage>("生成文件",MemorySlot.GnfleM), Ant<RunProgramPage>("运行程序") }),
                    Ant("网络设置", new[] { Ant<ProxyPage>("代理设置") }),
                    Ant("杂项配置", new[] { Ant<ArchiveOptionsPanel>("archive配置",MemorySlot.SjvM), Ant<ModifyFileOptionsPanel>("修改文件") })};
            SettingsTreeBuilder.Generate(topNs, out ns, out us);
            Ns = ns;
            Ucs = us;
        }

        /// <summary> 创建节点 </summary>
        /// <param name="text">文字</param>
        /// <param name="ns">子节点(相当于Nodes.Add)</param>
        private static PageNode Ant(string text, PageNode[] ns)
        {
            return new PageNode
            {
                Text = text,
                Childs = ns.ToList()
            };
        }

        /// <summary> 创建节点(常用) </summary>
        /// <param name="text">文字</param>
        /// <param name="mem">会员标识</param>
        private static PageNode Ant<T>(string text, MemorySlot mem) where T : IUserControl, new()
        {
            // Returns null when StringExtensions2.Hm(mem) is false. The child array can then hold nulls, and
            // SettingsTreeBuilder.Generate has to skip them.
            return StringExtensions2.Hm(mem) ? Ant<T>(text) : null;
        }

        /// <summary> 添加常用子节点 </summary>
        /// <param name="text">子节点文字</param>
        private static PageNode Ant<T>(string text) where T : IUserControl, new()
        {
            var ucc = new T();
            // The node name is the control's Name. Suc later uses that name with Controls.Find to
            // pick the panel, so each IUserControl control needs a distinct Name.
            var indexN = (ucc as UserControl)?.Name;
            return new PageNode
            {
                Name = indexN,
                Uc = ucc,
                Text = text,
                Childs = null
            };
        }

        #endregion

        #region "构造函数"

        /// <summary> 构造函数 </summary>
        public SettingsForm()
        {
            InitializeComponent();
            InitData();
            var secKey = Tw.Na;
            var iniPath = string.Format(Tw.Fg, AppSettings.DataFolder).CreateDirByFilePath();

            tv.Nodes.AddRange(Ns);
            tv.NodeMouseClick += (sender, e) =>
            {
                // Top-level nodes store their own index with a child index of 0, and child nodes
                // store the parent index plus their own. On restore, the value is always read as
                // tv.Nodes[Key].Nodes[Value], so a top-level click saves its first child.
                var ic = e.Node.Parent?.Index ?? e.Node.Index;
                var ie = e.Node.Parent == null ? 0 : e.Node.Index;
                var field = JwtTokenHelper.GetToken(new KeyValue<int, int> { Key = ic, Value = ie }, secKey);
                // The file is overwritten on every click, so only the last opened page survives.
                // It is written as UTF-8 with a BOM, and read back as UTF-8.
                System.IO.File.WriteAllText(iniPath, field, new UTF8Encoding(true));
                this.Suc(e.Node.Name, e.Node.FullPath);
            };
            tv.ItemHeight = 22;
            for (int i = 0; i < Ucs.Count; i++)
            {
                var uctl = (UserControl)Ucs[i];
                // Only the first panel starts visible. Suc then switches to the node chosen by the
                // code below.
                uctl.Visible = i == 0;
                uctl.AutoScaleMode = AutoScaleMode.None;
                uctl.BackColor = Color.White;
                uctl.Size = new Size(723, 580);
                panel1.Controls.Add(uctl);
            }

            if (tv.Nodes.Count > 0)
            {
                // This assumes the first top-level node has at least one child; an empty first
                // group would throw here. It selects a default page before any remembered one is
                // applied.
                var pNode = tv.Nodes[0].Nodes[0];
                tv.SelectedNode = pNode;
                this.Suc(pNode.Name, pNode.FullPath);
            }
            if (System.IO.File.Exists(iniPath))
            {
                var beforeUc = JwtTokenHelper.GetModel<KeyValue<int, int>>(System.IO.File.ReadAllText(iniPath, Encoding.UTF8), secKey);
                // The remembered indexes are bounds-checked against the current tree. A stale or
                // corrupt file, where GetModel returns null, falls back to the default page picked
                // above.
                if (beforeUc != null && beforeUc.Key >= 0 && beforeUc.Value >= 0 && beforeUc.Key < tv.Nodes.Count && beforeUc.Value < tv.Nodes[beforeUc.Key].Nodes.Count)
                {
                    var pNode = tv.Nodes[beforeUc.Key].Nodes[beforeUc.Value];
                    tv.SelectedNode = pNode;
                    this.Suc(pNode.Name, pNode.FullPath);
                }
            }
            // Controls are filled after they are added to panel1. The first argument tells each
            // control this is the initial load.
            this.Reload(true);
        }

        #endregion

        #region "树控件操作"

        /// <summary> 树控件重置颜色 </summary>
        /// <param name="ns">树节点集合</param>
        private void Sc(TreeNodeCollection ns)
        {
            // An empty collection ends the recursion through the node tree.
            if (ns.Count == 0) { return; }
            foreach (TreeNode n in ns)
            {
                n.BackColor = Color.White;
                n.ForeColor = Color.Black;
                Sc(n.Nodes);
            }
        }

        /// <summary> 树控件选中节点 </summary>
        /// <param name="tn"></param>
        private void Ss(TreeNode tn)
        {
            tn.BackColor = Color.FromArgb(64, 150, 236);
            tn.ForeColor = Color.White;
            Sn = tn;
        }

        /// <summary> 根据目录获取树节点 </summary>
        /// <param name="nodes">节点数组</param>
        /// <param name="fp">目录</param>
        private TreeNode Gn(TreeNode[] nodes, string fp = null)
        {
            foreach (var tn in nodes)
            {
                if (tn.FullPath == fp) { return tn; }
                if (tn.Nodes.Count > 0)
                {
                    var gtn = this.Gn(tn.Nodes.Cast<TreeNode>().ToArray(), fp);
                    if (gtn != null) { return gtn; }
                }
            }
            return null;
        }

        /// <summary> 根据名称和目录获取树节点 </summary>
        /// <param name="nodes">节点数组</param>
        /// <param name="nn">名称</param>
        private TreeNode Gnn(TreeNode[] nodes, string nn)
        {
            foreach (var tn in nodes)
            {
                if (tn.Name == nn)
                {
                    // When a group node shares a name with one of its children, the child is
                    // preferred, so the page control is found rather than the group.
                    var f = tn.Nodes.Cast<TreeNode>().ToList().Find(p => p.Name == nn);
                    return f ?? tn;
                }
                if (tn.Nodes.Count > 0)
                {
                    var gtn = this.Gnn(tn.Nodes.Cast<TreeNode>().ToArray(), nn);
                    if (gtn != null) { return gtn; }
                }
            }
            return null;
        }

        /// <summary> 设置成当前用户控件 </summary>
        /// <param name="nn">节点名称(唯一)</param>
        /// <param name="fp">节点目录</param>
        internal void Suc(string nn, string fp = null)
        {
            // When a path is given it takes priority over the name. The name is still what picks
            // the visible control, so the two should point at the same node. If neither lookup
            // matches, tn is null and Ss throws.
            var tn = fp == null ? this.Gnn(this.Ns, nn) : this.Gn(this.Ns, fp);
            // All nodes are repainted to the default colours first, so only one node stays
            // highlighted.
            this.Sc(tv.Nodes);
            this.Ss(tn);
            var ucs = panel1.Controls.Find(nn, true);
            // Every child of panel1 is hidden before the match is shown. When no control has that
            // name, the panel is left blank.
            foreach (var uc in panel1.Controls)
            {
                ((Control)uc).Visible = false;
            }
            if (ucs.Length != 0)
            {
                ucs[0].Visible = true;
            }
        }

        #endregion

        #region "事件处理"

        /// <summary> 保存设置 </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            var upm = Da.Get();
            foreach (var ucc in this.Ucs)
            {
                // Each control writes its values into the shared upm. Validation stops at the
                // first control that fails, and nothing is saved, so earlier controls' changes in
                // upm are dropped.
                var ucm = ucc.SetValue(ucc, upm);
                if (ucm.Ok) { continue; }
                // The failing page is shown only when it is not already selected, to avoid
                // re-running the highlight and visibility switch.
                if (Sn?.Name != ucc.Name) { this.Suc(ucc.Name, null); }
                if (!ucm.Msg.IsWhiteSpace()) { UiHelper.Message<SettingsForm>(this, ucm.Msg, 2500); }
                Sv(ucm);
                return;
            }
            // A failed write is reported and leaves the controls as they are, so nothing reloads.
            if (!Da.Upone(upm)) { UiHelper.Message<SettingsForm>(this, DialogTexts.Sf, 2500); return; }
            UiHelper.Success<SettingsForm>(this, FormTexts.SavedText, 500);
            // The stored settings are read back and pushed into the controls and SharedState.C, so the UI
            // reflects exactly what was persisted.
            this.Reload(false);
        }

        /// <summary> 设置数据 </summary>
        /// <param name="res">返回值(用于定位)</param>
        private static void Sv(ConfigResult res)
        {
            if (res.Tbx != null)
            {
                res.Tbx.Focus();
                // Selecting an empty text box has nothing to select, so it is skipped.
                if (!res.Tbx.Text.IsWhiteSpace()) { res.Tbx.SelectAll(); }
            }
            else if (res.Cbx != null)
            {
                res.Cbx.Focus();
                if (!res.Cbx.Text.IsWhiteSpace() || !res.Cbx.SelectedText.IsWhiteSpace()) { res.Cbx.SelectAll(); }
            }
            else if (res.Nud != null)
            {
                res.Nud.Focus();
                // The selection is only changed when the spin box text is not a valid integer.
                if (!int.TryParse(res.Nud.Text, out _)) { res.Nud.Select(); }
            }

        }

        /// <summary> 配置项恢复为默认值 </summary>
        private void lblReset_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A settings object is built from the default source and written over the stored one.
            // The controls reload only when the write reports success.
            var dfsm = new SiteSettings(Gv.A19);
            if (Da.Upone(dfsm))
            {
                UiHelper.Success<SettingsForm>(this, DialogTexts.Jc, 500);
                this.Reload(false);
            }
        }

        /// <summary> 重新加载参数 </summary>
        /// <param name="first">是否首次加载</param>
        private void Reload(bool first)
        {
            var ssm = Da.Get();
            foreach (var ucc in this.Ucs)
            {
                ucc.InitData(ucc, ssm, first);
            }
            // SharedState.C is replaced with the freshly loaded settings, so other parts of the program
            // see the saved values.
            SharedState.C = ssm;
        }

        #endregion

        #region "方法菜单"

        /// <summary> Esc关闭事件 </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }

        #endregion

        #region "释放资源"

        /// <summary> 释放资源 </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "窗体设计器"

        /// <summary> 必需的设计器变量。</summary>
        private System.ComponentModel.IContainer components = null;
        private LinkLabel lblReset;
        private Button btnOk;
        private Label label1;
        private TreeView tv;
        private Panel panel1;
        private Label label2;
        private Panel panel2;

        /// <summary> 设计器支持所需的方法 - 不要修改 这个方法的内容。</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.lblReset = new System.Windows.Forms.LinkLabel();
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tv = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblReset
            // 
            this.lblReset.AutoSize = true;
            this.lblReset.Location = new System.Drawing.Point(4, 598);
            this.lblReset.Name = "lblReset";
            this.lblReset.Size = new System.Drawing.Size(140, 17);
            this.lblReset.TabIndex = 10;
            this.lblReset.TabStop = true;
            this.lblReset.Text = "所有配置项恢复为默认值";
            this.lblReset.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblReset_LinkClicked);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(732, 591);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(141, 30);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "保存";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 17);
            this.label1.TabIndex = 8;
            this.label1.Text = "选择配置项：";
            // 
            // tv
            // 
            this.tv.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.tv.Location = new System.Drawing.Point(3, 20);
            this.tv.Name = "tv";
            this.tv.ShowPlusMinus = false;
            this.tv.ShowRootLines = false;
            this.tv.Size = new System.Drawing.Size(141, 565);
            this.tv.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(150, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(723, 580);
            this.panel1.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(150, 584);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(723, 1);
            this.label2.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnOk);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.tv);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.lblReset);
            this.panel2.Location = new System.Drawing.Point(12, 40);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(876, 628);
            this.panel2.TabIndex = 11;
            // 
            // SettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(900, 680);
            this.Controls.Add(this.panel2);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Stg";
            this.Opacity = 0.98D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "配置选项";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
