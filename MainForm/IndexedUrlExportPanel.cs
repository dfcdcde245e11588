using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 导出百度收录网址：输入域名和结果页数，搜索 site:域名 的结果页（PageSearcher），
    /// 把结果链接解析成网站的真实地址，显示并导出到文本文件。
    /// </summary>
    [ToolboxItem(false)]
    internal class IndexedUrlExportPanel : UserControl
    {
        internal TextBox txtDomain;
        internal TextBox tbxPi;
        internal Button tbnSearch;
        private TextBox txtMsg;
        private GroupBox groupBox1;
        private BackgroundWorker Bgw;

        /// <summary>
        /// 每个结果页的条数
        /// </summary>
        private const int PageSize = 50;

        internal IndexedUrlExportPanel()
        {
            InitializeComponent();
            this.InitQueryInputs();
            tbnSearch.Click += (s, e) => Search();
            Bgw.DoWork += (s, e) =>
            {
                var pm = (SearchOptions)e.Argument;
                // Results reach the UI thread only through ReportProgress. The options are
                // returned as Result so completion still knows the domain.
                BackgroundRunner.Run(() => new PageSearcher(pm, r => Bgw.ReportProgress(0, r)).Crawl(PageSize), DownloadMode.ExportBaiduUrls);
                e.Result = pm;
            };
            Bgw.ProgressChanged += (s, e) =>
            {
                var r = (ExecuteResult)e.UserState;
                // Empty parts are skipped, and the rest are separated by a blank line.
                txtMsg.Text = string.Join(Environment.NewLine + Environment.NewLine, new[] { r.Title, r.Error, r.Message }.Where(p => !p.IsWhiteSpace()));
                // Only results with a title are summaries, and only those are kept for export.
                if (!r.Title.IsWhiteSpace()) Last = r;
            };
            Bgw.RunWorkerCompleted += (s, e) =>
            {
                tbnSearch.Enabled = true;
                // Export runs after the worker ends and uses the last summary it reported.
                Export(((SearchOptions)e.Result).Domain);
                CompletionHandler.Act();
            };
        }

        /// <summary>
        /// 最后一次带标题的结果（汇总）
        /// </summary>
        private ExecuteResult Last { get; set; }

        private void Search()
        {
            var domain = txtDomain.Text.Trim();
            // 输入网址时取其主机名
            if (domain.IsHttpUrl()) domain = domain.ToUri()?.Host ?? domain;
            domain = domain.TrimEnd('/');
            // The domain must be non-empty, contain no spaces and contain at least one dot.
            if (domain.IsWhiteSpace() || domain.Contains(" ") || !domain.Contains("."))
            {
                this.ParentForm.Message("请输入要查询的域名，例如 www.example.com", 1500);
                txtDomain.Focus();
                return;
            }
            if (!int.TryParse(tbxPi.Text.Trim(), out var pages) || pages <= 0)
            {
                this.ParentForm.Message("请输入要查询的结果页数", 1500);
                tbxPi.Focus();
                return;
            }
            // 试用版的页数上限在 PageSearcher.LoadPage（只加载前 2 页）

            txtDomain.Text = domain;
            // Cleared so a summary from an earlier search is never exported again.
            Last = null;
            tbnSearch.Enabled = false;
            txtMsg.Text = "";
            Bgw.RunWorkerAsync(new SearchOptions { Domain = domain, PageCount = pages });
        }

        /// <summary>
        /// 把汇总中的网址写到数据目录 Website/收录_域名.txt 并打开
        /// </summary>
        private void Export(string domain)
        {
            // Only lines of the summary message that are http(s) URLs are exported.
            var urls = Last?.Message?.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(p => p.IsHttpUrl()).ToList();
            // Without URLs no file is written or opened.
            if (urls == null || urls.Count == 0) return;
            // The same domain overwrites the previous export file.
            var file = $"{AppSettings.DataFolder}Website/收录_{domain}.txt".CreateDirByFilePath();
            File.WriteAllText(file, string.Join(Environment.NewLine, urls), Encoding.UTF8);
            txtMsg.Text = Last.Title + Environment.NewLine + "已导出到：" + file + Environment.NewLine + Environment.NewLine + Last.Message;
            ProcessLauncher.Ps(file);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox { Location = new Point(11, 11), Size = new Size(996, 612), Text = "导出百度收录网址", Name = "groupBox1" };
            this.txtDomain = new TextBox { Location = new Point(110, 40), Size = new Size(420, 26), Name = "txtDomain" };
            this.tbxPi = new TextBox { Location = new Point(640, 40), Size = new Size(80, 26), Name = "tbxPi", Text = AppInfo.DefaultPageSize.ToString() };
            this.tbnSearch = new Button { Location = new Point(740, 36), Size = new Size(150, 34), Name = "tbnSearch", Text = "开始查询" };
            this.txtMsg = new TextBox { Location = new Point(20, 90), Size = new Size(956, 500), Name = "txtMsg", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            this.groupBox1.Controls.Add(new Label { Location = new Point(20, 43), AutoSize = true, Text = "查询域名" });
            this.groupBox1.Controls.Add(new Label { Location = new Point(550, 43), AutoSize = true, Text = "结果页数" });
            this.groupBox1.Controls.Add(this.txtDomain);
            this.groupBox1.Controls.Add(this.tbxPi);
            this.groupBox1.Controls.Add(this.tbnSearch);
            this.groupBox1.Controls.Add(this.txtMsg);
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.Name = "Bqi";
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
            this.Bgw = new BackgroundWorker { WorkerReportsProgress = true };
        }
    }
}
