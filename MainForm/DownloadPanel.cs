using Tool.Common;
using Tool.DataAccess;
using Tool.Handler;
using Tool.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DwrUtility;
using JWT;
using JWT.Serializers;

namespace Tool.MainForm
{
    /// <summary>
    /// 批量文件下载
    /// </summary>
    [ToolboxItem(false)]
    partial class DownloadPanel : UserControl
    {
        private const DownloadMode Dt = DownloadMode.BatchFileDownload;


        #region 事件

        internal DownloadPanel(List<string> urls)
        {
            InitializeComponent();
            // Either early return below leaves only the designer controls: no URLs are filled in
            // and CrawlSettingsBinder.Bind is never called.
            if (AppState.A19)
            {
                if (AppState.A15)
                {
                    Logger.Log(LogMessages.Wt, null);
                    return;
                }
                var jw = new TokenRequest() { McId = AppState.A7, Ticks = AppState.A11 };
                var s = AppState.A8;
                // Sorting by Id fixes the order, so the IndexConstants positions pick the same
                // entries however they were stored.
                var signData = AppState.A9.OrderBy(p => p.Id.ToSqlGuid()).ToList();
                var data = signData[IndexConstants.T].A;
                var sign = s[IndexConstants.Y + IndexConstants.P] + signData[IndexConstants.O].B;
                var item = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<LicenseToken>(data, sign);
                // End must be strictly later than the stored ticks; an equal value fails.
                if (!(item.McId == jw.McId && item.End > jw.Ticks))
                {
                    Logger.Log(LogMessages.Hg, null);
                    return;
                }
            }
            if (AppState.A19)
            {
                tbUrl.Text = string.Join("\r\n", urls);
            }
            else
            {
                // Only the first two URLs are kept here; a list of one or none passes through
                // unchanged.
                tbUrl.Text = string.Join("\r\n", urls.Take(2).ToList());
                UiHelper.Tip(tbUrl, DefaultValues.Vj);
            }


            #region 界面属性

            CrawlSettingsBinder.Bind(Dt, new CrawlSettingsPanel(this, tbUrl.rtb)
            {
                BtnBack = bntBack,
                BackControl = () => new UrlImportPanel(),
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                ToChoice = cbTo,
                DirPath = txtPath,
                BtnCu = btnCu,
                BtnFoled = btnFoeld,
                BtnDl = btnDl,
                OnDownload = BtnClick,
                FileType = cbFt,
                MainProgress = pgb1,

            });

            #endregion
        }

        private void BtnClick()
        {
            #region 下载

            var dir = txtPath.Text.Trim();
            if (dir.IsWhiteSpace())
            {
                UiHelper.Message(this.ParentForm, DownloadPanelMessages.Is, 1000);
                txtPath.Focus();
                return;
            }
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
            // The same button starts and cancels, told apart only by its exact text.
            if (btnDl.Text == ButtonTexts.Hv)
            {
                try
                {
                    // The timeout is parsed here only to reject non-numbers; on failure nothing
                    // starts.
                    int.Parse(cbTo.Text);
                }
                catch (Exception)
                {
                    cbTo.SelectedValue = 600;
                    cbTo.Focus();
                    return;
                }

                var vm = Gst();
                AppState.A13 = vm.A9;
                AppState.A14 = vm.A11;
                // RunWorkerAsync throws if the worker is still busy; switching the text to Qv
                // keeps the next click in the cancel branch.
                Bgw.RunWorkerAsync(vm);
                btnDl.Text = ButtonTexts.Qv;
                btnDl.Font = new Font(FontFamily.GenericSansSerif, 10.5F);
                bntBack.Enabled = false;
                // Tm is assigned before RunWorkerCompleted can run, since that event is raised on
                // this thread after the handler returns.
                Tm = new ElapsedTimer(lbTime);
                new CrawlHandler().ReportStart(string.Join(";", vm.A1), (byte)Dt);
            }
            else
            {
                // Cancellation is signalled only through AppSettings.E1; Bgw.CancelAsync is not
                // used.
                AppSettings.E1 = true;
                btnDl.Enabled = false;
            }

            #endregion
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundRunner.Run(p =>
            {
                var arg = (CrawlRequest)p.Argument;

                // Runs on the worker thread; controls are reached only through ReportProgress. One
                // Res record is written per run, and Pl runs after success, failure or exception.
                JobPreparer.Scs(arg);

                try
                {
                    if (CrawlWorker.B(arg.A1, (msg, step) =>
                         {
                             Bgw.ReportProgress(step, msg);
                         }))
                    {
                        DaRes.Add(new Res()
                        {
                            SiteUrls = arg.A1,
                            Dir = SaveLocation.GetSaveDirPath(),
                            IsSuccess = true,
                            Reason = null,
                            CreateDate = DateTime.Now
                        });
                    }
                    else
                    {
                        DaRes.Add(new Res()
                        {
                            SiteUrls = arg.A1,
                            Dir = null,
                            IsSuccess = false,
                            Reason = AppLinks.Vg,
                            CreateDate = DateTime.Now
                        });

                    }

                }
                catch (Exception)
                {
                    DaRes.Add(new Res()
                    {
                        SiteUrls = arg.A1,
                        Dir = null,
                        IsSuccess = false,
                        Reason = AppLinks.Bd,
                        CreateDate = DateTime.Now
                    });
                }
                CrawlWorker.Pl(arg);
            }, e, Dt);
        }

        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Any UserState that is not a ProgressMessage makes this cast throw.
            var msg = (ProgressMessage)e?.UserState;
            if (msg == null)
            {
                return;
            }
            if (msg.Type == 1)
            {
                DisplayHelper.SetVal(msg.Progress);
                return;
            }
            int progress = e.ProgressPercentage;
            // Step n becomes n*20-10, so 1 gives 10 and 5 gives 90; step 6 would give 110, which
            // is outside the bar's default 0 to 100 range.
            pgb1.Value = (progress == 0 ? 0 : progress * 20 - 10);
            txtMsg.Text = msg.Message;
            // From step 2 on, cancelling is no longer possible.
            if (progress >= 2)
            {
                btnDl.Enabled = false;
            }
        }

        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnDl.Enabled = false;
            bntBack.Enabled = true;
            pgb1.Value = 100;
            Tm.Stop();
            // Stored results are read and removed, so each summary covers only this run.
            var ct = DaRes.GetListAndDelete().OrderBy(p => p.CreateDate).ToList();
            txtMsg.Text = WebResourceHelper.BuildResultSummary(ResultFileNames.Ks, ct, ProcessLauncher.Ps);
            CompletionHandler.Act();
        }

        #endregion End


        #region 私有方法 1/1

        /// <summary>
        /// 获取点击按钮状态下的查询条件
        /// </summary>
        /// <returns></returns>
        private CrawlRequest Gst()
        {
            #region 获取下载参数

            // Only input controls are passed; the buttons are not needed to read settings.
            return CrawlSettingsBinder.GetConfig(Dt, new CrawlSettingsPanel(this, tbUrl.rtb)
            {
                Cookie = tbCookie,
                Simulation = cbSimulation,
                UserAgent = tbUserAgent,
                ToChoice = cbTo,
                DirPath = txtPath,
                FileType = cbFt
            });

            #endregion
        }

        #endregion
    }
}
