using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel;
using ZalmenexUi;
using Tool.Common;
using Tool.Handler;
using Tool.Models;
using Tool.MainForm.Properties;
using ZalmenexUtility;

namespace Tool.MainForm
{
    /// <summary>
    /// Wires one input page: its button state, tip text, saved input and Enter key, all driven from
    /// one WizardStep.
    /// </summary>
    static class ControlBinder
    {
        internal static void A(WizardStep model) => SetBtnInputModel(model);

        internal static void Bind(WizardStep model) => SetBtnInputModel(model);

        public static void SetBtnInputModel(WizardStep model)
        {
            // Moving the mouse over the page puts the cursor straight into the input box.
            model.Uc.MouseEnter += (object a, EventArgs b) => { model.Tbx.Focus(); }; ;

            // The button stays disabled until the background check finishes and picks its final
            // role.
            model.Btn.Enabled = false;
            model.Btn.Text = ToolTexts.LoadingText;

            BackgroundWorker bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            // Runs on the UI thread; not signed in gives the Next button, signed in but unverified
            // gives the sign-in button, otherwise Next as well.
            bgw.RunWorkerCompleted += (object a, RunWorkerCompletedEventArgs b) =>
            {
                WizardStep m = (WizardStep)b.Result;
                bool isLogin = Gv.A16;
                bool isVerified = Gv.A10 == Ns.I;

                Tip(m);
                SetClearBtn(m);

                if (!isLogin)
                {
                    SetBtn_Next(m);
                    return;
                }
                if (!isVerified)
                {
                    SetBtn_Login(m);
                    return;
                }

                SetBtn_WaitSubscribe(m);

            };
            bgw.DoWork += (object a, DoWorkEventArgs b) =>
            {
                WizardStep m = (WizardStep)b.Argument;

                // Blocks this worker thread, not the UI, until the startup tasks in Gv.A12 have
                // finished, so the flags read on completion are settled.
                Task.WaitAll(Gv.A12);

                // Progress 10 updates the label on the UI thread; progress 50 runs the licence
                // download there.
                bgw.ReportProgress(10, m);
 
                if (m.DownloadLicense != null)
                    bgw.ReportProgress(50, m);
 
                // Hands the same WizardStep back so the completion handler can cast b.Result.
                b.Result = b.Argument;

            };
            bgw.ProgressChanged += (object a, ProgressChangedEventArgs b) =>
            {
                WizardStep m = (WizardStep)b.UserState;
                if (b.ProgressPercentage == 10)
                {
                    if (m.Lbl != null)
                    {
                        // The label shows unless Gv.A19 is set and Gv.A21 is at least Ns.Y.
                        m.Lbl.Visible = !Gv.A19 || Gv.A21 < Ns.Y;
                        UiHelper.Tip(m.Lbl);
                    }
                }
                if (b.ProgressPercentage == 50)
                {
                    m.DownloadLicense?.Invoke();
                }
            };

            bgw.RunWorkerAsync(model);
        }

        private static  void SetBtn_Next(WizardStep m)
        {
            SetBtn_Next_Cs(m);
            InputTbxCsEnter(m);
        }

        private static void SetBtn_Login(WizardStep m)
        {
            m.Btn.Text = Gv.A18;
            m.Btn.Enabled = true;
            // Each call adds another Click handler, so calling this twice on one button opens the
            // dialog twice per click.
            m.Btn.Click += (object a, EventArgs b) => { UiHelper.OpenChild(m.Uc, new UpgradeForm(true)); };
            // Opens the dialog at once as well as on click.
            UiHelper.OpenChild(m.Uc, new UpgradeForm(true));
        }

        private static  void SetBtn_WaitSubscribe(WizardStep m)
        {
            SetBtn_Next(m);
        }

        private static void SetBtn_Next_Cs(WizardStep m)
        {
            m.Btn.Image = Resources.next;
            m.Btn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m.Btn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            m.Btn.TextImageRelation = TextImageRelation.TextBeforeImage;
            m.Btn.Text = FormTexts.NextStepText;
            m.Btn.Enabled = true;
            // Like the Enter handler, this adds to the handlers already attached; repeated set-up
            // multiplies Next calls.
            m.Btn.Click += (object a, EventArgs b) => { NextBtn(m); };
        }


        /// <summary>
        /// Validates by page type, then saves the input only when m.Next reports success, so a
        /// failed step never overwrites the saved text.
        /// </summary>
        private static void NextBtn(WizardStep m)
        {
            // Single-address pages; the next branch covers pages taking one address per line, and
            // any other page skips validation.
            if (m.Uc is Smn || m.Uc is SiteImageDownloadForm || m.Uc is UrlEntryPanel || m.Uc is Sdl)
            {
                if (!Validate_Plainurl_Cs(m)) return;
            }
            else if (m.Uc is Pbh || m.Uc is Sbt || m.Uc is UrlImportPanel)
            {
                if (!Validate_Multiline_Cs(m)) return;
            }

            UiHelper.WarnSystemDrive(m.Uc);
            var f = m.Next();
            if (f)
                SaveTxtWhenNext(m);
        }

        private static bool Validate_Plainurl_Cs(WizardStep m)
        {
            var url = m.Tbx.Text.Trim();
            if (string.IsNullOrWhiteSpace(url))
            {
                UiHelper.Message(m.Uc.ParentForm, FormTexts.EnterUrlPrompt, 1500);
                m.Tbx.Focus();
                return false;
            }
            if (!StringExtensions2.IsHttpUrl(url))
            {
                UiHelper.Message(m.Uc.ParentForm, FormTexts.UrlSchemeMessage, 1500);
                m.Tbx.Focus();
                return false;
            }

            try
            {

                // new Uri can throw even after IsHttpUrl accepts the text; that case is reported
                // with its own message.
                var uri = new Uri(url);
                var h = uri.Host;
                // Hosts matching any entry in BlockedHosts.Hosts are refused and the box is emptied.
                if (BlockedHosts.Hosts.Exists(p => h.IsContains(p)))
                {
                    UiHelper.Message(m.Uc.ParentForm, NoticeTexts.Xk, 1500);
                    m.Tbx.Text = "";
                    m.Tbx.Focus();
                    return false;
                }
            }
            catch (Exception)
            {
                UiHelper.Message(m.Uc.ParentForm, FormTexts.BadUrlMessage, 1500);
                m.Tbx.Focus();
                return false;
            }

            return true;
        }
        private static bool Validate_Multiline_Cs(WizardStep m)
        {

            if (string.IsNullOrWhiteSpace(m.Tbx.Text.Trim()))
            {
                UiHelper.Message(m.Uc.ParentForm, FormTexts.EnterUrlPrompt, 1500);
                m.Tbx.Focus();
                return false;
            }

            // Blank lines are dropped before checking, so they never count as wrong.
            var urls = m.Tbx.Lines.Where(p => !string.IsNullOrWhiteSpace(p)).ToList();
            var wrongs = urls.Where(p => !StringExtensions2.IsHttpUrl(p)).ToList();

            if (wrongs.Count > 0)
            {
                UiHelper.Message(m.Uc.ParentForm, FormTexts.UrlSchemeMessage, 1500);
                // Offending lines go to a text file that is opened for the user rather than shown
                // in a message.
                WriteTxtCs(string.Join(Environment.NewLine, wrongs));
                return false;
            }

            // Runs after the http check, so this catches lines that look like http addresses but
            // do not parse.
            var errUrls = urls.Where(p => p.ToUri() == null).ToList();
            if (errUrls.Count > 0)
            {
                UiHelper.Message(m.Uc.ParentForm, NoticeTexts.Mq, 1500);
                WriteTxtCs(string.Join(Environment.NewLine, errUrls));
                return false;
            }

            // Every remaining line parsed above, so ToUri is not null here; matching hosts are
            // removed silently unless none are left.
            urls.RemoveAll(p => BlockedHosts.Hosts.Exists(g => p.ToUri().Host.IsContains(g)));

            if (urls.Count == 0)
            {
                UiHelper.Message(m.Uc.ParentForm, NoticeTexts.Xk, 1500);
                return false;
            }


            // Writes back the filtered list, so blank and refused lines vanish from the box.
            m.Tbx.Text = string.Join(Environment.NewLine, urls);

            return true;
        }

        private static void WriteTxtCs(string txt)
        {

            var p = AppSettings.DataFolder + Ea.Ft + "/" + NoticeTexts.Nr + ToolTexts.LogFileExtension;

            p.CreateDirByFilePath();
            System.IO.File.WriteAllText(p, txt, System.Text.Encoding.UTF8);

            if (System.IO.File.Exists(p)) ShellTools.OpenUrl(p);


        }

        internal static void InputTbxCsEnter(WizardStep m)
        {
            // Multi-line boxes need Enter for new lines, so only single-line boxes treat it as
            // Next.
            if (m.Tbx.Multiline)
                return;

            m.Tbx.KeyUp += (object a, KeyEventArgs b) =>
            {

                if (b.KeyData != Keys.Enter) return;

                NextBtn(m);

            };
        }

        /// <summary>
        /// One save file per page, named from the MD5 of the control name, so pages with different
        /// names keep separate input.
        /// </summary>
        private static string GetTextWhenNextSaveTxt(WizardStep m)
        {
            var p = AppSettings.DataFolderTrimmed + PathNames.SettingFolder + ToolTexts.InputFolder + m.Uc.Name.ToMd5() + ToolTexts.InputFileExtension;
            p.CreateDirByFilePath();
            return p;
        }

        private static void SetClearBtn(WizardStep m)
        {
            // Clear handler is attached first so it works even when no saved text exists.
            var td = GetTextWhenNextSaveTxt(m);

            if (m.Clear != null)
            {
                m.Clear.Visible = false;
                m.Clear.Click += (object a, EventArgs b) =>
                {
                    // Clear removes both the stored entry and the saved file before emptying the
                    // box.
                    SavedInputStore.Delete(CrawlSettingsBinder.Key(m.Tbx, m.Dte));
                    ZalmenexUtility.FileHelper.DeleteFile(td);
                    m.Tbx.Text = "";
                    m.Clear.Visible = false;
                    m.Tbx.Focus();
                };
            }
            if (!System.IO.File.Exists(td)) return;

            var old = System.IO.File.ReadAllText(td, System.Text.Encoding.UTF8);
            // An empty or whitespace-only file is treated as no saved input and leaves Clear
            // hidden.
            if (string.IsNullOrWhiteSpace(old)) return;

            m.Tbx.Text = old.Trim();
            if (m.Clear != null) m.Clear.Visible = true;
        }
        private static void SaveTxtWhenNext(WizardStep m)
        {
            var td = GetTextWhenNextSaveTxt(m);
            System.IO.File.WriteAllText(td, m.Tbx.Text.Trim(), System.Text.Encoding.UTF8);
        }

        private static  void Tip(WizardStep m)
        {
            if (m.Uc is Smn || m.Uc is SiteImageDownloadForm || m.Uc is UrlEntryPanel || m.Uc is Sdl)
            {
                m.Tbx.Tip(Ja.Db);
            }
            else if (m.Uc is Pbh || m.Uc is Sbt || m.Uc is UrlImportPanel)
            {

                // Multi-line tip adds Ja.Il to the first line when Gv.A19 is false.
                string o = Gv.A19 ? (Ja.Nw + Environment.NewLine + Ja.Ea) : (Ja.Nw + Ja.Il + Environment.NewLine + Ja.Ea);
                m.Tbx.SelectAllText(o);

            }
 
        }



    }
}
