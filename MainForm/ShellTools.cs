/*
 * Wraps shell and dialog actions for the main window: launching a path or address, setting the
 * clipboard, choosing a file and importing a list of web addresses. ImportUrls builds on SelTxt
 * and TextFileReader.Rtl, sending rejected lines to an error file that it then opens through
 * OpenUrl. Errors from launching are swallowed, while clipboard errors are shown in a message box.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using ZalmenexUtility;
using Tool.Common;
using Tool.Models;
using System.IO;

namespace Tool.MainForm
{
    static class ShellTools
    {
        internal static void OpenUrl(string u)
        {
            // Any launch failure, such as a missing file or no handler for it, is ignored, so
            // callers get no sign that nothing opened.
            try
            {
                Process.Start(u);
            }
            catch (Exception)
            {

            }

        }

        internal static void Ps(string u) => OpenUrl(u);

        internal static bool Stp(out string path) => SelTxt(out path);

        internal static bool ClipboardSetText(string txt)
        {
            bool ok = true;
            string err = "";
            // The clipboard can be held by another process, so the clear-and-set pair is tried a
            // second time before giving up.
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(txt);
            }
            catch
            {

                try
                {
                    Clipboard.Clear();
                    Clipboard.SetText(txt);
                }
                catch (Exception e)
                {
                    err = e.Message;
                    ok = false;
                }

            }

            // Only the second failure's message is shown; the result tells the caller whether the
            // text was placed.
            if (!ok)
                MessageBox.Show(err);
            return ok;

        }


        internal static void SelTxt(TextBox tbx)
        {
            Sel(tbx, DialogTexts.Nb, DialogTexts.Xn);
        }
        /// <summary>
        /// t is the dialog title and e the filter string; action, when given, receives the chosen
        /// path after the text box is updated.
        /// </summary>
        internal static void Sel(TextBox tbx, string t, string e, Action<string> action = null)
        {
            // Start folder is AppSettings.DataFolder for empty text, web addresses and paths GetFullPath rejects;
            // otherwise the typed path.
            var initialDirectory = tbx.Text.IsWhiteSpace() ? AppSettings.DataFolder : tbx.Text.Trim();
            if (tbx.Text.IsWhiteSpace())
            {
                initialDirectory = AppSettings.DataFolder;
            }
            else
            {
                var txt = tbx.Text.Trim();
                if (StringExtensions2.IsHttpUrl(txt))
                {
                    initialDirectory = AppSettings.DataFolder;
                }
                else
                {
                    try
                    {
                        initialDirectory = System.IO.Path.GetFullPath(txt);
                    }
                    catch (Exception)
                    {
                        initialDirectory = AppSettings.DataFolder;
                    }
                }



            }

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = t;
                ofd.InitialDirectory = initialDirectory;
                ofd.Filter = e;
                ofd.FilterIndex = 1;
                // RestoreDirectory puts the process working directory back after the dialog
                // closes, so picking a file does not shift later relative paths.
                ofd.RestoreDirectory = true;

                //RestoreDirectory = true指定用户关闭对话框后，将文件夹指定为之前的文件路径。

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    tbx.Text = ofd.FileName;
                    // Cancelling the dialog leaves the text box as it was and skips action.
                    if (action == null) return;
                    action(tbx.Text);
                }
            }
        }

        /// <summary>
        /// Same dialog as Sel but always starting in AppSettings.DataFolder; path is null whenever
        /// it returns false.
        /// </summary>
        internal static bool SelTxt(out string path)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = DialogTexts.Nb;
                ofd.InitialDirectory = AppSettings.DataFolder;
                ofd.Filter = DialogTexts.Xn;
                ofd.FilterIndex = 1;
                ofd.RestoreDirectory = true;

                //RestoreDirectory = true指定用户关闭对话框后，将文件夹指定为之前的文件路径。

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    path = ofd.FileName;
                    return true;

                }
                path = null;
                return false;
            }
        }

        internal static void ImportUrls(Form form, TextBoxBase tbx)
        {

            // Cancelling the file choice ends the import with the text box unchanged.
            if (!SelTxt(out string item)) return;
            var urls = TextFileReader.Rtl(item);
            // A line counts as bad when ToUri returns null for it, and a single bad line blocks
            // the whole import.
            var errUrls = urls.Where(p => p.ToUri() == null).ToList();
            if (errUrls.Count > 0)
            {

                var of = AppSettings.DataFolder + MainWindowTexts.ErrorUrlsFile;
                of.CreateDirByFilePath();
                System.IO.File.WriteAllText(of, string.Join(Environment.NewLine, errUrls));
                // The existence check confirms the write before the error file is opened for the
                // user; otherwise a failure notice is shown.
                if (System.IO.File.Exists(of))
                {
                    UiHelper.Message(form, MainWindowTexts.BadUrlsSavedText, 2000);
                    ShellTools.OpenUrl(of);
                }
                else
                {
                    UiHelper.Message(form, MainWindowTexts.ErrorUrlsWriteFailedText, 2000);
                }

            }
            else
            {
                var okUrls = urls.Where(p => p.ToUri() != null).ToList();
                tbx.Text = string.Join(Environment.NewLine, okUrls);
            }





        }

    }
}
