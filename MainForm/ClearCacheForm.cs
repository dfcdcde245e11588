using DwrUtility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tool.Common;

namespace Tool.MainForm
{
    internal partial class ClearCacheForm : DwrUi.Forms.BaseForm
    {
        private static readonly string Root = AppSettings.DataFolder;

        public ClearCacheForm()
        {
            InitializeComponent();
        }

        private void BtnClear_Click(object sender, EventArgs e)
        {
            var arg = new WorkerArg { Logs = cbLogs.Checked, Temp = cbTemp.Checked, Website = cbWebSite.Checked, Setting = cbSetting.Checked };
            // Disabled until RunWorkerCompleted so a second click cannot call RunWorkerAsync while
            // the worker is busy, which would throw.
            BtnClear.Enabled = false;
            backgroundWorker1.RunWorkerAsync(arg);
        }

        /// <summary>
        /// Runs on the worker thread; UI controls are not touched here, all text goes out through
        /// ReportProgress. Sections run in a fixed order: logs, cache, settings, website.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            var arg = (WorkerArg)e.Argument;
            var failArr = new List<string>();
            if (arg.Logs)
            {
                backgroundWorker1.ReportProgress(5, FormTexts.CleaningText + FormTexts.LogsWord);
                var logsPath = Root + Ea.Ft;
                if (Directory.Exists(logsPath))
                {
                    DwrUtility.DirectoryHelper.DeleteDirectory(logsPath, true);
                    // DeleteDirectory's outcome is judged only by whether the folder still exists
                    // afterwards, so a partial delete counts as a failure.
                    if (Directory.Exists(logsPath))
                    {
                        failArr.Add(MainWindowTexts.LogsWord);
                    }
                }
                backgroundWorker1.ReportProgress(6, FormTexts.CleanedText + FormTexts.LogsWord);
                Thread.Sleep(100);
            }
            if (arg.Temp)
            {
                backgroundWorker1.ReportProgress(10, FormTexts.CleaningText + FormTexts.CacheWord);
                var tempPath = AppSettings.DataFolder + FormTexts.CacheFolder;
                if (Directory.Exists(tempPath))
                {
                    // Subfolders are deleted one by one so progress can show a count, e.g. "3/7";
                    // the counter appears only when there are two or more.
                    var arr = Directory.GetDirectories(tempPath).ToList();
                    if (arr.Count > 0)
                    {
                        int i = 1;
                        foreach (var a in arr)
                        {
                            DirectoryHelper.DeleteDirectory(a, true);
                            if (arr.Count > 1)
                            {
                                backgroundWorker1.ReportProgress(15, string.Format("{0}{1} {2}/{3}", FormTexts.CleanedText, FormTexts.CacheWord, i++, arr.Count));
                            }
                        }
                    }
                    // The parent folder itself is still removed after its children, and even when
                    // it had none.
                    DirectoryHelper.DeleteDirectory(tempPath, true);
                    if (Directory.Exists(tempPath))
                    {
                        failArr.Add(MainWindowTexts.CacheWord);
                    }
                }
                backgroundWorker1.ReportProgress(20, FormTexts.CleanedText + FormTexts.CacheWord);
                Thread.Sleep(100);
            }
            if (arg.Setting)
            {
                backgroundWorker1.ReportProgress(50, FormTexts.CleaningText + FormTexts.SettingsWord);
                var settingPath = Root + FormTexts.SettingFolder;
                if (Directory.Exists(settingPath))
                {
                    DirectoryHelper.DeleteDirectory(settingPath, true);
                    if (Directory.Exists(settingPath))
                    {
                        failArr.Add(MainWindowTexts.SettingsWord);
                    }
                }
                backgroundWorker1.ReportProgress(60, FormTexts.CleanedText + FormTexts.SettingsWord);
                Thread.Sleep(100);
            }
            if (arg.Website)
            {
                // Percentages are not monotonic: this section reports 30–40 after settings
                // reported 50–60; only the message text is shown, so order of numbers has no
                // visible effect.
                backgroundWorker1.ReportProgress(30, FormTexts.CleaningText + FormTexts.WebsitesWord);
                var websitePath = AppSettings.DataFolder + FormTexts.WebsiteFolder;
                if (Directory.Exists(websitePath))
                {
                    var arr = Directory.GetDirectories(websitePath).ToList();
                    if (arr.Count > 0)
                    {
                        int i = 1;
                        foreach (var a in arr)
                        {
                            DirectoryHelper.DeleteDirectory(a, true);
                            if (arr.Count > 1)
                            {
                                backgroundWorker1.ReportProgress(35, string.Format("{0}{1} {2}/{3}", FormTexts.CleanedText, FormTexts.WebsitesWord, i++, arr.Count));
                            }
                        }
                    }
                    DirectoryHelper.DeleteDirectory(websitePath, true);
                    if (Directory.Exists(websitePath))
                    {
                        failArr.Add(MainWindowTexts.WebsitesWord);
                    }
                }
                backgroundWorker1.ReportProgress(40, FormTexts.CleanedText + FormTexts.WebsitesWord);
                Thread.Sleep(100);
            }
            if (failArr.Count > 0)
            {
                // Percentage 93 is the marker ProgressChanged looks for to pop up the failure
                // list; changing it here or there alone silences the popup.
                backgroundWorker1.ReportProgress(93, string.Join("、", failArr) + " " + MainWindowTexts.CleanFailedText);
                // Waits 1500 ms, matching the popup duration, before handing the root folder on to
                // ShellTools.Ps.
                Thread.Sleep(1500);
                ShellTools.Ps(Root);
            }
            else
            {
                backgroundWorker1.ReportProgress(90, FormTexts.AllCleanedText);
            }
        }
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lbMsg.Text = e.UserState.ToString();
            if (e.ProgressPercentage == 93)
                UiHelper.Message(this, e.UserState.ToString(), 1500);
        }
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enabled and success shown even when some folders failed or nothing was selected;
            // an exception in the worker shows the failure message instead.
            BtnClear.Enabled = true;
            if (e.Error != null) { UiHelper.Message(this, MainWindowTexts.CleanFailedText, 1500); return; }
            UiHelper.Success(this, FormTexts.CleanDoneText, 800);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }
    }
}
