using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DwrUtility;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;
using Tool.MainForm.Properties;

namespace Tool.MainForm
{
    /// <summary>
    /// MainWindow keeps one download-mode control in panel1 at a time, plus the menus, the status
    /// bar and the tray icon that keeps the app reachable while the window is hidden.
    /// </summary>
    internal class MainWindow : BaseForm
    {
        #region 属性
        /// <summary>
        /// File that stores the last chosen download mode, under the data folder. SwitchMode writes
        /// it and RestoreMode reads it.
        /// </summary>
        private static readonly string Path = $"{AppSettings.DataFolderTrimmed}{PathNames.SettingFolder}{Ja.To}";

        /// <summary>
        /// The same key encrypts in SwitchMode and decrypts in RestoreMode. If it changes, existing
        /// files no longer decrypt and RestoreMode falls back to the first mode.
        /// </summary>
        private static readonly string Key = Ja.Ru;

        /// <summary> The tray exit has already asked, so FormClosing does not ask again </summary>
        private bool exitConfirmed;
        #endregion

        #region 窗体
        internal MainWindow()
        {
            this.InitializeComponent();
            // Mono 只在菜单项已在菜单栏上时登记快捷键，而设计器先加入菜单栏再设快捷键：重新设一次（Ctrl+D、Ctrl+F）
            foreach (var mi in new[] { this.menuClean, this.menuOpt }) { var k = mi.ShortcutKeys; mi.ShortcutKeys = Keys.None; mi.ShortcutKeys = k; }
            // RestoreMode runs before Event, so the saved mode is restored before the menu handlers are
            // attached.
            var my = MainMenuTable.Load(this);
            this.RestoreMode(my);
            this.Event(my);
            // The progress window is created once and reused; the status-bar click toggles it
            // between hidden and shown, so it is only hidden (not disposed) when it closes.
            var download = new TransferForm
            {
                ShowInTaskbar = false
            };
            this.tsslSpeed.Click += (s, e) =>
            {
                if (download.Visible)
                {
                    download.Hide();
                }
                else
                {
                    UiHelper.OpenChild(this, download, null, false);
                }
            };
            UiHelper.Tip(this.tsslSpeed, "点击打开进度窗口");
            // CompletionHandler.Callback is given a callback that hides the progress window, so other code can close it
            // without a reference to this form.
            CompletionHandler.Callback = () => download.Hide();
            this.Tip();
        }

        /// <summary>
        /// Each call builds a new control from mm.Uc(), marks its menu icon and saves the mode.
        /// </summary>
        private void SwitchMode(ToolMenuEntry mm)
        {
            // While a download is running, switching modes is refused so the active control is not
            // removed from the panel mid-task.
            if (BackgroundRunner.IsRunning)
            {
                UiHelper.Message(this, MainWindowTexts.SwitchWhileDownloadingText);
                return;
            }

            // Clearing the panel before adding keeps exactly one download control hosted at a
            // time.
            this.panel1.Controls.Clear();
            var uc = mm.Uc();
            this.panel1.Controls.Add(uc);
            var img = Resources.download;
            // Reset all four mode icons first, then mark only the active one, so exactly one menu
            // shows the active image.
            this.menuSiteAll.Image = this.menuPageBatch.Image = this.menuSiteBatch.Image = this.menuSiteImage.Image = img;
            // The icon is chosen by the control's type, so a control of none of these four types
            // leaves every menu with the plain image.
            if (uc is Smn)
            {
                this.menuSiteAll.Image = Resources.downloadActived;
            }
            else if (uc is Pbh)
            {
                this.menuPageBatch.Image = Resources.downloadActived;
            }
            else if (uc is Sbt)
            {
                this.menuSiteBatch.Image = Resources.downloadActived;
            }
            else if (uc is SiteImageDownloadForm)
            {
                this.menuSiteImage.Image = Resources.downloadActived;
            }
            // Persist the chosen mode as its integer value, serialized and DES-encrypted, so the
            // next start can restore it. This runs on every switch, including the one made during
            // construction.
            var str = EncryptionHelper.EncryptDes(new SavedDownloadMode { A = (int)mm.Dte }.ToSerialize(), Key);
            // Create the folder first, because WriteAllText throws if the directory does not
            // exist.
            ObjectExt.CreateDirByFilePath(Path);
            // WriteAllText overwrites the file, so only the latest mode is kept.
            File.WriteAllText(Path, str);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // Restoring only acts when the window is minimized. The state changes before
            // ShowInTaskbar: under Mono, ShowInTaskbar makes a new window handle, and one made while
            // minimized stays hidden.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Activate();
                this.WindowState = FormWindowState.Normal;
                this.ShowInTaskbar = true;
            }
        }

        private void Event(MenuRegistry mf)
        {
            #region 官网链接
            this.miBuyPage.Click += (s, e) => ShellTools.Ps((Qk.Tn + Ja.Fc).WithVersion());
            this.miHomePage.Click += (s, e) => ShellTools.Ps(Qk.Tn.WithVersion());
            #endregion

            #region 功能面板
            // Each iteration captures its own item, so every menu entry opens its own form.
            foreach (var item in mf.Fms)
            {
                item.Item.Click += (s, e) =>
                {
                    // item.Form() runs on every click, so each click opens a new form instance. A
                    // null BeforeOpen is skipped.
                    UiHelper.OpenChild(this, item.Form(), o => item.BeforeOpen?.Invoke(o), true);
                };
            }
            #endregion

            #region 下载功能
            // Each handler captures its own item, so a menu entry always switches to its own mode.
            foreach (var item in mf.Mms)
            {
                item.Item.Click += (s, e) =>
                {
                    this.SwitchMode(item);
                };
            }
            #endregion

            #region 显示菜单
            // Only top-level menus that have drop-down items are collected. Hovering or releasing
            // the mouse over them opens their list without a click.
            var menus = new List<ToolStripMenuItem>();
            foreach (var item in this.menuStrip1.Items)
            {
                // Only entries with sub-items get the hover handlers. Plain entries such as the
                // download modes act on click only.
                if (item is ToolStripMenuItem menu && menu.DropDownItems.Count > 0)
                {
                    menus.Add(menu);
                }
            }
            foreach (var item in menus)
            {
                item.MouseUp += (s, e) =>
                {
                    (s as ToolStripMenuItem).ShowDropDown();
                };
                item.MouseEnter += (s, e) =>
                {
                    (s as ToolStripMenuItem).ShowDropDown();
                };
            }
            #endregion

            #region 通知栏菜单
            // When no download is running, closing proceeds without a prompt. Otherwise the user
            // must confirm (unless the tray exit already did), and Cancel keeps the window open.
            this.FormClosing += (s, e) =>
            {
                // The tray exit sets exitConfirmed before calling Close, so the user is not asked
                // twice.
                if (!BackgroundRunner.IsRunning || this.exitConfirmed)
                {
                    return;
                }
                var r = MessageBox.Show(MainWindowTexts.ExitWhileDownloadingText, MainWindowTexts.ConfirmExitTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (r == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            };
            // Hovering anywhere over the form brings it to the front.
            this.MouseEnter += (s, e) =>
            {
                this.Activate();
            };
            this.rmOpenForm.Click += (s, e) =>
            {
                // This reuses the double-click handler, so "open" from the tray does nothing
                // unless the window is minimized.
                this.notifyIcon1_DoubleClick(null, null);
            };
            // Exiting from the tray asks for confirmation only while a download is running,
            // matching the FormClosing check.
            this.rmExit.Click += (s, e) =>
            {
                if (!BackgroundRunner.IsRunning)
                {
                    this.Close();
                    this.Dispose(true);
                    return;
                }
                var r = MessageBox.Show(MainWindowTexts.ExitWhileDownloadingText, MainWindowTexts.ConfirmExitTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (r == DialogResult.OK)
                {
                    // The flag is set before Close because Close raises FormClosing, which checks
                    // it.
                    this.exitConfirmed = true;
                    this.Close();
                    this.Dispose(true);
                }
            };
            // Hiding removes the taskbar button and leaves only the tray icon. From then on,
            // ClientSettings.NtfNone routes notifications to tray balloons. ShowInTaskbar comes first: under
            // Mono it makes a new window handle, which would lose the minimized state.
            this.HideWin.Click += (s, e) =>
            {
                this.ShowInTaskbar = false;
                this.WindowState = FormWindowState.Minimized;
                // The balloon timeout is 2000 ms.
                this.notifyIcon1.ShowBalloonTip(2000, MainWindowTexts.TipTitle, MainWindowTexts.MinimizedToTrayText, ToolTipIcon.Info);
                // The handler is assigned, not added, so hiding repeatedly still leaves exactly
                // one handler. a, b and c pass straight through to ShowBalloonTip as timeout,
                // title and text.
                ClientSettings.NtfNone = (a,b,c) =>
                {
                    this.notifyIcon1.ShowBalloonTip(a, b, c, ToolTipIcon.None);
                };
            };
            #endregion

            UiHelper.InitMainWindow(this);
            this.Sdir.Click += (s, e) => ShellTools.Ps(AppSettings.DataFolderTrimmed);
        }

        /// <summary>
        /// Restore the last chosen download mode from the encrypted file, or use the first mode
        /// when the file is absent.
        /// </summary>
        private void RestoreMode(MenuRegistry mf)
        {
            // File.WriteAllText writes UTF-8 by default, so reading as UTF-8 matches what
            // SwitchMode saved.
            if (File.Exists(Path))
            {
                var content = File.ReadAllText(Path, Encoding.UTF8);
                try
                {
                    // Any failure here (unreadable file, wrong key, bad serialization, unknown
                    // enum value) falls back to the first mode. If decryption succeeds but no mode
                    // matches, no panel is loaded at all.
                    var dte = (DownloadMode)EncryptionHelper.DecryptDes(content, Key).ToDeserialize<SavedDownloadMode>().A;
                    // The first entry whose Dte matches is used.
                    foreach (var item in mf.Mms)
                    {
                        if (item.Dte == dte)
                        {
                            this.SwitchMode(item);
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // First() needs at least one entry in Mms. An empty registry throws here.
                    this.SwitchMode(mf.Mms.First());
                }
            }
            else
            {
                this.SwitchMode(mf.Mms.First());
            }
        }

        private void Tip()
        {
            UiHelper.Tip(this.menuClean, ToolTexts.CleanMenuTip);
            UiHelper.Tip(this.menuOpt, ToolTexts.OptionsMenuTip);
        }
        #endregion

        #region 控件
        private IContainer components;
        private MenuStrip menuStrip1;
        private Panel panel1;
        private ToolStripMenuItem menuPro;
        private ToolStripMenuItem menuHelp;
        private ToolStripMenuItem miBuyPage;
        internal ToolStripMenuItem miReg;
        internal ToolStripMenuItem miJonUs;
        internal ToolStripMenuItem menuOpt;
        internal ToolStripMenuItem miHomePage;
        internal ToolStripMenuItem menuSiteAll;
        internal ToolStripMenuItem miUserCenter;
        internal ToolStripMenuItem menuPageBatch;
        internal ToolStripMenuItem menuSiteBatch;
        internal ToolStripMenuItem menuSiteImage;
        internal ToolStripMenuItem menuClean;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip rightMenu;
        private ToolStripMenuItem rmOpenForm;
        private ToolStripMenuItem rmExit;
        private StatusStrip statusStrip1;
        internal ToolStripStatusLabel tsslCount;
        internal ToolStripMenuItem miUpgrade;
        private ToolStripDropDownButton ddbSeo;
        internal ToolStripMenuItem diDealLink;
        internal ToolStripMenuItem diGenerateLink;
        internal ToolStripMenuItem diExtractLink;
        internal ToolStripMenuItem diDownFile;
        private ToolStripDropDownButton ddbData;
        private ToolStripDropDownButton ddbDown;
        private ToolStripDropDownButton ddbTool;
        internal ToolStripMenuItem diIntegrity;
        internal ToolStripMenuItem diGeneLink;
        internal ToolStripMenuItem diIncludeLink;
        internal ToolStripMenuItem diExtractJson;
        private ToolStripMenuItem HideWin;
        private ToolStripMenuItem Sdir;
        private Panel panel2;
        private ToolStripStatusLabel tssT;
        internal ToolStripDropDownButton tsslSpeed;

        /// <summary>
        /// notifyIcon1 and rightMenu are created with components, so disposing it releases them and
        /// removes the tray icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// menuSiteBatch starts hidden. notifyIcon1 starts visible, so the tray icon is present
        /// from startup.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(MainWindow));
            this.menuStrip1 = new MenuStrip();
            this.menuSiteAll = new ToolStripMenuItem();
            this.menuPageBatch = new ToolStripMenuItem();
            this.menuSiteBatch = new ToolStripMenuItem();
            this.menuSiteImage = new ToolStripMenuItem();
            this.menuClean = new ToolStripMenuItem();
            this.menuOpt = new ToolStripMenuItem();
            this.menuPro = new ToolStripMenuItem();
            this.miBuyPage = new ToolStripMenuItem();
            this.miReg = new ToolStripMenuItem();
            this.miUserCenter = new ToolStripMenuItem();
            this.menuHelp = new ToolStripMenuItem();
            this.miHomePage = new ToolStripMenuItem();
            this.miJonUs = new ToolStripMenuItem();
            this.miUpgrade = new ToolStripMenuItem();
            this.Sdir = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.rightMenu = new ContextMenuStrip(this.components);
            this.rmOpenForm = new ToolStripMenuItem();
            this.HideWin = new ToolStripMenuItem();
            this.rmExit = new ToolStripMenuItem();
            this.statusStrip1 = new StatusStrip();
            this.ddbSeo = new ToolStripDropDownButton();
            this.diDealLink = new ToolStripMenuItem();
            this.diGenerateLink = new ToolStripMenuItem();
            this.diIncludeLink = new ToolStripMenuItem();
            this.ddbData = new ToolStripDropDownButton();
            this.diExtractLink = new ToolStripMenuItem();
            this.diExtractJson = new ToolStripMenuItem();
            this.diGeneLink = new ToolStripMenuItem();
            this.ddbDown = new ToolStripDropDownButton();
            this.diDownFile = new ToolStripMenuItem();
            this.ddbTool = new ToolStripDropDownButton();
            this.diIntegrity = new ToolStripMenuItem();
            this.tssT = new ToolStripStatusLabel();
            this.tsslSpeed = new ToolStripDropDownButton();
            this.tsslCount = new ToolStripStatusLabel();
            this.panel2 = new Panel();
            this.menuStrip1.SuspendLayout();
            this.rightMenu.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // menuStrip1
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.menuStrip1.ImageScalingSize = new Size(19, 19);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.menuSiteAll, this.menuPageBatch, this.menuSiteBatch, this.menuSiteImage, this.menuClean, this.menuOpt, this.menuPro, this.menuHelp });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1018, 38);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // menuSiteAll
            this.menuSiteAll.Image = Resources.download;
            this.menuSiteAll.Name = "menuSiteAll";
            this.menuSiteAll.Size = new Size(87, 34);
            this.menuSiteAll.Text = "整站下载";
            // menuPageBatch
            this.menuPageBatch.Image = Resources.download;
            this.menuPageBatch.Name = "menuPageBatch";
            this.menuPageBatch.Size = new Size(111, 34);
            this.menuPageBatch.Text = "批量网页下载";
            // menuSiteBatch
            this.menuSiteBatch.Image = Resources.download;
            this.menuSiteBatch.Name = "menuSiteBatch";
            this.menuSiteBatch.Size = new Size(111, 34);
            this.menuSiteBatch.Text = "批量整站下载";
            this.menuSiteBatch.Visible = false;
            // menuSiteImage
            this.menuSiteImage.Image = Resources.download;
            this.menuSiteImage.Name = "menuSiteImage";
            this.menuSiteImage.Size = new Size(111, 34);
            this.menuSiteImage.Text = "整站图片下载";
            // menuClean
            this.menuClean.Image = Resources.clean;
            this.menuClean.Name = "menuClean";
            this.menuClean.ShortcutKeyDisplayString = "快捷键Ctrl+D";
            this.menuClean.ShortcutKeys = Keys.Control | Keys.D;
            this.menuClean.Size = new Size(87, 34);
            this.menuClean.Text = "清理缓存";
            // menuOpt
            this.menuOpt.Image = (Image)resources.GetObject("menuOpt.Image");
            this.menuOpt.Name = "menuOpt";
            this.menuOpt.ShortcutKeys = Keys.Control | Keys.F;
            this.menuOpt.Size = new Size(87, 34);
            this.menuOpt.Text = "配置选项";
            // menuPro
            this.menuPro.DropDownItems.AddRange(new ToolStripItem[] { this.miBuyPage, this.miReg, this.miUserCenter });
            this.menuPro.Image = Resources.vip;
            this.menuPro.Name = "menuPro";
            this.menuPro.Size = new Size(63, 34);
            this.menuPro.Text = "高级";
            // miBuyPage
            this.miBuyPage.Image = Resources.chrome;
            this.miBuyPage.Name = "miBuyPage";
            this.miBuyPage.Size = new Size(139, 26);
            this.miBuyPage.Text = "购买专业版";
            // miReg
            this.miReg.Image = Resources.yanzhengma;
            this.miReg.Name = "miReg";
            this.miReg.Size = new Size(139, 26);
            this.miReg.Text = "输入注册码";
            // miUserCenter
            this.miUserCenter.Image = Resources.zhuce;
            this.miUserCenter.Name = "miUserCenter";
            this.miUserCenter.Size = new Size(139, 26);
            this.miUserCenter.Text = "会员中心";
            // menuHelp
            this.menuHelp.DropDownItems.AddRange(new ToolStripItem[] { this.miHomePage, this.miJonUs, this.miUpgrade, this.Sdir });
            this.menuHelp.Image = Resources.help;
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new Size(63, 34);
            this.menuHelp.Text = "帮助";
            // miHomePage
            this.miHomePage.Image = (Image)resources.GetObject("miHomePage.Image");
            this.miHomePage.Name = "miHomePage";
            this.miHomePage.Size = new Size(207, 26);
            this.miHomePage.Text = "官网首页";
            // miJonUs
            this.miJonUs.Image = Resources.jiarujiazu;
            this.miJonUs.Name = "miJonUs";
            this.miJonUs.Size = new Size(207, 26);
            this.miJonUs.Text = "关于我们";
            // miUpgrade
            this.miUpgrade.Image = Resources.upgrade;
            this.miUpgrade.Name = "miUpgrade";
            this.miUpgrade.Size = new Size(207, 26);
            this.miUpgrade.Text = "软件升级";
            // Sdir
            this.Sdir.Image = Resources.dir;
            this.Sdir.Name = "Sdir";
            this.Sdir.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D;
            this.Sdir.Size = new Size(207, 26);
            this.Sdir.Text = "软件目录";
            // panel1
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1018, 632);
            this.panel1.TabIndex = 1;
            // notifyIcon1
            this.notifyIcon1.ContextMenuStrip = this.rightMenu;
            this.notifyIcon1.Icon = (Icon)resources.GetObject("notifyIcon1.Icon");
            this.notifyIcon1.Text = "eldavia";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new EventHandler(this.notifyIcon1_DoubleClick);
            // rightMenu
            this.rightMenu.ImageScalingSize = new Size(19, 19);
            this.rightMenu.Items.AddRange(new ToolStripItem[] { this.rmOpenForm, this.HideWin, this.rmExit });
            this.rightMenu.Name = "contextMenuStrip1";
            this.rightMenu.Size = new Size(144, 76);
            // rmOpenForm
            this.rmOpenForm.Name = "rmOpenForm";
            this.rmOpenForm.Size = new Size(143, 24);
            this.rmOpenForm.Text = "打开主面板";
            // HideWin
            this.HideWin.Name = "HideWin";
            this.HideWin.Size = new Size(143, 24);
            this.HideWin.Text = "隐藏主界面";
            // rmExit
            this.rmExit.Name = "rmExit";
            this.rmExit.Size = new Size(143, 24);
            this.rmExit.Text = "退出";
            // statusStrip1
            this.statusStrip1.BackColor = SystemColors.Control;
            this.statusStrip1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.statusStrip1.ImageScalingSize = new Size(19, 19);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.ddbSeo, this.ddbData, this.ddbDown, this.ddbTool, this.tssT, this.tsslSpeed, this.tsslCount });
            this.statusStrip1.Location = new Point(0, 670);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RightToLeft = RightToLeft.No;
            this.statusStrip1.Size = new Size(1018, 25);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // ddbSeo
            this.ddbSeo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbSeo.DropDownItems.AddRange(new ToolStripItem[] { this.diDealLink, this.diGenerateLink, this.diIncludeLink });
            this.ddbSeo.Image = (Image)resources.GetObject("ddbSeo.Image");
            this.ddbSeo.ImageTransparentColor = Color.Magenta;
            this.ddbSeo.Name = "ddbSeo";
            this.ddbSeo.Size = new Size(69, 23);
            this.ddbSeo.Text = "SEO工具";
            // diDealLink
            this.diDealLink.Font = new Font("微软雅黑", 9F);
            this.diDealLink.Image = Resources.deallink;
            this.diDealLink.Name = "diDealLink";
            this.diDealLink.Size = new Size(175, 26);
            this.diDealLink.Text = "检查网站死链接";
            // diGenerateLink
            this.diGenerateLink.Image = Resources.link;
            this.diGenerateLink.Name = "diGenerateLink";
            this.diGenerateLink.ShowShortcutKeys = false;
            this.diGenerateLink.Size = new Size(175, 26);
            this.diGenerateLink.Text = "生成整站网址";
            // diIncludeLink
            this.diIncludeLink.Image = Resources.bdsl;
            this.diIncludeLink.Name = "diIncludeLink";
            this.diIncludeLink.Size = new Size(175, 26);
            this.diIncludeLink.Text = "导出百度收录网址";
            // ddbData
            this.ddbData.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbData.DropDownItems.AddRange(new ToolStripItem[] { this.diExtractLink, this.diExtractJson, this.diGeneLink });
            this.ddbData.Image = (Image)resources.GetObject("ddbData.Image");
            this.ddbData.ImageTransparentColor = Color.Magenta;
            this.ddbData.Name = "ddbData";
            this.ddbData.Size = new Size(69, 23);
            this.ddbData.Text = "数据挖掘";
            // diExtractLink
            this.diExtractLink.Image = Resources.extLink;
            this.diExtractLink.Name = "diExtractLink";
            this.diExtractLink.Size = new Size(195, 26);
            this.diExtractLink.Text = "提取文件链接";
            // diExtractJson
            this.diExtractJson.Image = Resources.json;
            this.diExtractJson.Name = "diExtractJson";
            this.diExtractJson.Size = new Size(195, 26);
            this.diExtractJson.Text = "提取文件JSON字段值";
            // diGeneLink
            this.diGeneLink.Image = Resources.genelink;
            this.diGeneLink.Name = "diGeneLink";
            this.diGeneLink.Size = new Size(195, 26);
            this.diGeneLink.Text = "下载链接生成器";
            // ddbDown
            this.ddbDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbDown.DropDownItems.AddRange(new ToolStripItem[] { this.diDownFile });
            this.ddbDown.Image = (Image)resources.GetObject("ddbDown.Image");
            this.ddbDown.ImageTransparentColor = Color.Magenta;
            this.ddbDown.Name = "ddbDown";
            this.ddbDown.Size = new Size(69, 23);
            this.ddbDown.Text = "下载工具";
            // diDownFile
            this.diDownFile.Image = Resources.download;
            this.diDownFile.Name = "diDownFile";
            this.diDownFile.Size = new Size(151, 26);
            this.diDownFile.Text = "批量文件下载";
            // ddbTool
            this.ddbTool.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ddbTool.DropDownItems.AddRange(new ToolStripItem[] { this.diIntegrity });
            this.ddbTool.Image = (Image)resources.GetObject("ddbTool.Image");
            this.ddbTool.ImageTransparentColor = Color.Magenta;
            this.ddbTool.Name = "ddbTool";
            this.ddbTool.Size = new Size(69, 23);
            this.ddbTool.Text = "实用工具";
            // diIntegrity
            this.diIntegrity.Image = Resources.integrity;
            this.diIntegrity.Name = "diIntegrity";
            this.diIntegrity.Size = new Size(175, 26);
            this.diIntegrity.Text = "生成资源验证代码";
            // tssT
            this.tssT.Name = "tssT";
            this.tssT.Size = new Size(518, 20);
            this.tssT.Spring = true;
            // tsslSpeed
            this.tsslSpeed.Image = Resources.hand;
            this.tsslSpeed.ImageAlign = ContentAlignment.MiddleRight;
            this.tsslSpeed.Name = "tsslSpeed";
            this.tsslSpeed.Size = new Size(126, 23);
            this.tsslSpeed.Text = "下载速度：0K/s";
            this.tsslSpeed.TextAlign = ContentAlignment.MiddleRight;
            // tsslCount
            this.tsslCount.Name = "tsslCount";
            this.tsslCount.Size = new Size(83, 20);
            this.tsslCount.Text = "下载合计：0B";
            this.tsslCount.TextAlign = ContentAlignment.MiddleRight;
            // panel2
            this.panel2.BackColor = Color.White;
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.statusStrip1);
            this.panel2.Controls.Add(this.menuStrip1);
            this.panel2.Location = new Point(3, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(1018, 695);
            this.panel2.TabIndex = 4;
            // MainWindow
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(27, 123, 210);
            this.ClientSize = new Size(1024, 728);
            this.Controls.Add(this.panel2);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Mfm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "galnefen";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.rightMenu.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
