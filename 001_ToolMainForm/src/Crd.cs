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
    internal partial class Crd : DwrUi.Forms.BaseForm
    {
        private static readonly string Root = E.D5;

        public Crd()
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
                backgroundWorker1.ReportProgress(5, Wa.Hk + Wa.Ir);
                var logsPath = Root + Ea.Ft;
                if (Directory.Exists(logsPath))
                {
                    DwrUtility.DirectoryHelper.DeleteDirectory(logsPath, true);
                    // DeleteDirectory's outcome is judged only by whether the folder still exists
                    // afterwards, so a partial delete counts as a failure.
                    if (Directory.Exists(logsPath))
                    {
                        failArr.Add(Ro.Kx);
                    }
                }
                backgroundWorker1.ReportProgress(6, Wa.Ft + Wa.Ir);
                Thread.Sleep(100);
            }
            if (arg.Temp)
            {
                backgroundWorker1.ReportProgress(10, Wa.Hk + Wa.Ax);
                var tempPath = E.D5 + Wa.Bx;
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
                                backgroundWorker1.ReportProgress(15, string.Format("{0}{1} {2}/{3}", Wa.Ft, Wa.Ax, i++, arr.Count));
                            }
                        }
                    }
                    // The parent folder itself is still removed after its children, and even when
                    // it had none.
                    DirectoryHelper.DeleteDirectory(tempPath, true);
                    if (Directory.Exists(tempPath))
                    {
                        failArr.Add(Ro.Np);
                    }
                }
                backgroundWorker1.ReportProgress(20, Wa.Ft + Wa.Ax);
                Thread.Sleep(100);
            }
            if (arg.Setting)
            {
                backgroundWorker1.ReportProgress(50, Wa.Hk + Wa.Jm);
                var settingPath = Root + Wa.Jj;
                if (Directory.Exists(settingPath))
                {
                    DirectoryHelper.DeleteDirectory(settingPath, true);
                    if (Directory.Exists(settingPath))
                    {
                        failArr.Add(Ro.Nf);
                    }
                }
                backgroundWorker1.ReportProgress(60, Wa.Ft + Wa.Jm);
                Thread.Sleep(100);
            }
            if (arg.Website)
            {
                // Percentages are not monotonic: this section reports 30–40 after settings
                // reported 50–60; only the message text is shown, so order of numbers has no
                // visible effect.
                backgroundWorker1.ReportProgress(30, Wa.Hk + Wa.Ev);
                var websitePath = E.D5 + Wa.Uw;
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
                                backgroundWorker1.ReportProgress(35, string.Format("{0}{1} {2}/{3}", Wa.Ft, Wa.Ev, i++, arr.Count));
                            }
                        }
                    }
                    DirectoryHelper.DeleteDirectory(websitePath, true);
                    if (Directory.Exists(websitePath))
                    {
                        failArr.Add(Ro.Tj);
                    }
                }
                backgroundWorker1.ReportProgress(40, Wa.Ft + Wa.Ev);
                Thread.Sleep(100);
            }
            if (failArr.Count > 0)
            {
                // Percentage 93 is the marker ProgressChanged looks for to pop up the failure
                // list; changing it here or there alone silences the popup.
                backgroundWorker1.ReportProgress(93, string.Join("、", failArr) + " " + Ro.Tq);
                // Waits 1500 ms, matching the popup duration, before handing the root folder on to
                // CrdHadler.Ps.
                Thread.Sleep(1500);
                CrdHadler.Ps(Root);
            }
            else
            {
                backgroundWorker1.ReportProgress(90, Wa.Ak);
            }
        }
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lbMsg.Text = e.UserState.ToString();
            if (e.ProgressPercentage == 93)
                Oet.Message(this, e.UserState.ToString(), 1500);
        }
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enabled and success shown even when some folders failed or nothing was selected;
            // an exception in the worker shows the failure message instead.
            BtnClear.Enabled = true;
            if (e.Error != null) { Oet.Message(this, Ro.Tq, 1500); return; }
            Oet.Success(this, Wa.Te, 800);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return Oet.Esc(this, msg, keyData);
        }
    }
}
