using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.DataAccess;
using Tool.Handler;
using Tool.Models;
using DwrUi.Controls;

namespace Tool.MainForm
{
    /// <summary>
    /// 批量网页下载（Pbh）和批量整站下载（Sbt）的第二步：下载参数、保存地址、开始。
    /// 批量网页下载把所有网址交给一次下载；批量整站下载逐个网址下载整站，每个结果记入 BatchResultStore，最后汇总。
    /// </summary>
    [ToolboxItem(false)]
    internal class BatchDownloadPanel : UserControl
    {
        // 每次用时按当前的数据目录（AppSettings.DataFolder）打开结果库
        private static BatchResultStore<Res> DaRes => new BatchResultStore<Res>();
        /// <summary>
        /// Static, so it is shared by all panels. It is created at each start and stopped when the
        /// worker completes.
        /// </summary>
        private static ElapsedTimer Tm { get; set; }

        private readonly DownloadMode Dt;
        private readonly Func<UserControl> back;
        private LineTextBox tbUrl;
        private TextBox tbDepth, tbPn, tbCookie, tbUserAgent, txtPath, txtMsg;
        private ComboBox cbSimulation, cbEncoding, cbTo, cbBat;
        private Button btnDl, bntBack, btnCu, btnFoeld;
        private ProgressBar pgb1;
        private Label lbTime;
        private BackgroundWorker Bgw;

        internal BatchDownloadPanel(List<string> urls, DownloadMode mode, Func<UserControl> back)
        {
            this.Dt = mode;
            this.back = back;
            InitializeComponent();
            // 试用版只保留前两个网址；RichTextBox 的换行是 "\n"（Mono 下 "\r\n" 会使 Lines 出错）
            tbUrl.Text = string.Join("\n", AppState.A19 ? urls : urls.Take(2).ToList());
            if (!AppState.A19) UiHelper.Tip(tbUrl, Dt == DownloadMode.BatchSiteDownload ? Qk.Ar : Qk.He);
            CrawlSettingsBinder.Bind(Dt, this.Settings(true));
        }

        /// <summary>
        /// 界面上的参数控件；wire 为 true 时连同按钮和进度条
        /// </summary>
        private CrawlSettingsPanel Settings(bool wire)
        {
            var m = new CrawlSettingsPanel(this, tbUrl.rtb)
            {
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                Encoding = cbEncoding,
                ToChoice = cbTo,
                DirPath = txtPath,
                BatchMode = cbBat,
                Depth = tbDepth,
                PageNumber = tbPn,
            };
            if (wire)
            {
                m.BtnBack = bntBack;
                m.BackControl = back;
                m.BtnCu = btnCu;
                m.BtnFoled = btnFoeld;
                m.BtnDl = btnDl;
                m.OnDownload = BtnClick;
                m.MainProgress = pgb1;
            }
            return m;
        }

        /// <summary>
        /// The same button starts and stops. With text Hv it validates and starts. Otherwise it
        /// sets AppSettings.E1 and disables itself until completion re-enables it.
        /// </summary>
        private void BtnClick()
        {
            var dir = txtPath.Text.Trim();
            if (dir.IsWhiteSpace())
            {
                UiHelper.Message(this.ParentForm, DownloadPanelMessages.Is, 1000);
                txtPath.Focus();
                return;
            }
            // A folder that cannot be created cancels the start with a message.
            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception)
                {
                    UiHelper.Message(this.ParentForm, DownloadPanelMessages.Ph, 1000);
                    txtPath.Focus();
                    return;
                }
            }

            if (btnDl.Text == ButtonTexts.Hv)
            {
                // A non-numeric timeout is reset to the default and the start is cancelled, so the
                // user must press again.
                if (!int.TryParse(cbTo.Text, out _))
                {
                    cbTo.Text = DefaultValues.Xr;
                    cbTo.Focus();
                    return;
                }
                // Depth and page count exist only for batch site download; in the other mode they
                // are null and skipped. Zero or negative values cancel the start.
                if (tbDepth != null && (!int.TryParse(tbDepth.Text.Trim(), out var d) || d <= 0))
                {
                    tbDepth.Focus();
                    return;
                }
                if (tbPn != null && (!int.TryParse(tbPn.Text.Trim(), out var n) || n <= 0))
                {
                    tbPn.Focus();
                    return;
                }

                // Reading the values needs no buttons, so an unwired panel is built.
                var vm = CrawlSettingsBinder.GetConfig(Dt, this.Settings(false));
                // Depth and page limit are stored in AppState before the worker starts.
                AppState.A13 = vm.A9;
                AppState.A14 = vm.A11;
                Bgw.RunWorkerAsync(vm);
                btnDl.Text = ButtonTexts.Qv;
                bntBack.Enabled = false;
                Tm = new ElapsedTimer(lbTime);
                new CrawlHandler().ReportStart(string.Join(";", vm.A1), (int)Dt);
            }
            else
            {
                AppSettings.E1 = true;
                btnDl.Enabled = false;
            }
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundRunner.Run(p =>
            {
                var arg = (CrawlRequest)p.Argument;
                JobPreparer.Scs(arg);
                // 批量整站逐个网址下载，其余一次下载全部网址
                var groups = Dt == DownloadMode.BatchSiteDownload ? arg.A1.Select(u => new List<string> { u }).ToList() : new List<List<string>> { arg.A1 };
                foreach (var urls in groups)
                {
                    try
                    {
                        // Steps reported here become the progress bar value in
                        // Bgw_ProgressChanged.
                        var ok = CrawlWorker.B(urls, (msg, step) => Bgw.ReportProgress(step, msg));
                        // Each group adds exactly one result, success or failure, so the summary
                        // covers every group.
                        DaRes.Add(new Res { SiteUrls = urls, Dir = ok ? SaveLocation.GetSaveDirPath() : null, IsSuccess = ok, Reason = ok ? null : AppLinks.Vg, CreateDate = DateTime.Now });
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(LogMessages.Wb, ex);
                        DaRes.Add(new Res { SiteUrls = urls, Dir = null, IsSuccess = false, Reason = AppLinks.Bd, CreateDate = DateTime.Now });
                    }
                    // The stop flag is checked only after a group returns, and the remaining
                    // groups are skipped.
                    if (AppSettings.E1) break;
                }
                // Runs once after the loop, also after an early stop.
                CrawlWorker.Pl(arg);
            }, e, Dt);
        }

        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var msg = e?.UserState as ProgressMessage;
            if (msg == null) return;
            // AutoProcess messages go to DisplayHelper and leave the bar and the text untouched.
            if (msg.Type == ScriptRunnerType.AutoProcess)
            {
                DisplayHelper.SetVal(msg.Progress);
                return;
            }
            var step = e.ProgressPercentage;
            // Maps step to step*20-10, clamped to 0..100. For example, step 1 gives 10, step 5
            // gives 90, step 6 or more gives 100, and step 0 stays 0.
            pgb1.Value = Math.Max(0, Math.Min(100, step == 0 ? 0 : step * 20 - 10));
            txtMsg.Text = msg.Message;
        }

        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The button is re-enabled only when AppState.IsAuthent is set.
            btnDl.Enabled = AppState.IsAuthent;
            btnDl.Text = ButtonTexts.Hv;
            bntBack.Enabled = true;
            pgb1.Value = 100;
            Tm.Stop();
            // 本次的结果取出后删除，汇总只含本次
            var ct = DaRes.GetListAndDelete().OrderBy(p => p.CreateDate).ToList();
            txtMsg.Text = WebResourceHelper.BuildResultSummary(ResultFileNames.Ks, ct, ProcessLauncher.Ps);
            StartupCheck.ProcessSelectedFile(ProcessLauncher.Ps);
            CompletionHandler.Act();
        }

        private void InitializeComponent()
        {
            var site = Dt == DownloadMode.BatchSiteDownload;
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
            this.Name = site ? "Sbd" : "Pbd";
            var gb = new GroupBox { Dock = DockStyle.Fill, Text = site ? "批量整站下载" : "批量网页下载", Padding = new Padding(10) };
            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4 };
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            tbUrl = new LineTextBox { Dock = DockStyle.Fill, Name = "tbUrl", Height = 150, WordWrap = false };
            tbDepth = site ? new TextBox { Dock = DockStyle.Fill, Name = "tbDepth", Text = "3" } : null;
            tbPn = site ? new TextBox { Dock = DockStyle.Fill, Name = "tbPn", Text = "500" } : null;
            tbCookie = new TextBox { Dock = DockStyle.Fill, Name = "tbCookie" };
            tbUserAgent = new TextBox { Dock = DockStyle.Fill, Name = "tbUserAgent" };
            txtPath = new TextBox { Dock = DockStyle.Fill, Name = "txtPath" };
            txtMsg = new TextBox { Dock = DockStyle.Fill, Name = "txtMsg", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            cbSimulation = new ComboBox { Dock = DockStyle.Fill, Name = "cbSimulation", DropDownStyle = ComboBoxStyle.DropDownList };
            cbEncoding = new ComboBox { Dock = DockStyle.Fill, Name = "cbEncoding" };
            cbTo = new ComboBox { Dock = DockStyle.Fill, Name = "cbTo" };
            cbBat = new ComboBox { Dock = DockStyle.Fill, Name = "cbBat", DropDownStyle = ComboBoxStyle.DropDownList };
            btnDl = new Button { Text = ButtonTexts.Hv, Name = "btnDl", Dock = DockStyle.Fill };
            bntBack = new Button { Text = "返回上一步", Name = "bntBack", Dock = DockStyle.Fill };
            btnCu = new Button { Text = "从网站获取Cookie和UserAgent", Name = "btnCu", Dock = DockStyle.Fill };
            btnFoeld = new Button { Text = "选择文件夹", Name = "btnFoeld", Dock = DockStyle.Fill };
            pgb1 = new ProgressBar { Dock = DockStyle.Fill, Name = "pgb1" };
            lbTime = new Label { Text = "00:00:00", Name = "lbTime", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };

            var row = 0;
            void Add(string l1, Control c1, string l2, Control c2)
            {
                grid.RowStyles.Add(new RowStyle(SizeType.Absolute, 34));
                if (l1 != null) grid.Controls.Add(new Label { Text = l1, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, row);
                if (c1 != null) grid.Controls.Add(c1, 1, row);
                if (l2 != null) grid.Controls.Add(new Label { Text = l2, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 2, row);
                if (c2 != null) grid.Controls.Add(c2, 3, row);
                row++;
            }

            grid.RowStyles.Add(new RowStyle(SizeType.Absolute, 150));
            grid.Controls.Add(new Label { Text = "下载网址", Dock = DockStyle.Fill }, 0, row);
            grid.Controls.Add(tbUrl, 1, row);
            grid.SetColumnSpan(tbUrl, 3);
            row++;
            if (site) Add("最大深度", tbDepth, "最多页面", tbPn);
            Add("下载方式", cbBat, "编码改成", cbEncoding);
            Add("UserAgent", cbSimulation, "下载超时", cbTo);
            Add(null, tbUserAgent, "Cookie", tbCookie);
            Add("保存地址", txtPath, null, btnFoeld);
            Add(null, btnCu, null, bntBack);
            Add(null, btnDl, null, lbTime);
            Add(null, pgb1, null, null);
            grid.SetColumnSpan(pgb1, 3);
            grid.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            grid.Controls.Add(txtMsg, 0, row);
            grid.SetColumnSpan(txtMsg, 4);

            gb.Controls.Add(grid);
            this.Controls.Add(gb);

            Bgw = new BackgroundWorker { WorkerReportsProgress = true };
            Bgw.DoWork += Bgw_DoWork;
            Bgw.ProgressChanged += Bgw_ProgressChanged;
            Bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
        }
    }
}
