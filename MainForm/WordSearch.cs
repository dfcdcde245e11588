/*
 * Wires the keyword search panel: a click validates the inputs and starts a BackgroundWorker that
 * scans a folder's files for links matching the keywords. The worker filters files by extension,
 * extracts links per file with TermExtractor.A, and collects each file's new links, optionally
 * made absolute. It then writes the distinct links into numbered files in a fresh folder and opens
 * it. Progress reports reach the UI thread, where percentage 50 carries a link list and 80 a
 * status line; completion re-enables the search button.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Tool.Handler;
using ZalmenexUtility;
using Tool.Common;
using Tool.Models;
using Ku = Tool.Models.EncodedStrings;

namespace Tool.MainForm
{
    static class WordSearch
    {

        //搜内容
        public static void Search(System.Windows.Forms.UserControl self, WordSearchModel m)
        {

            m.BtnFolder.Click += (object a, EventArgs b) => UiHelper.SelectFolder(m.TbxDir);
            m.TbxWord.Tip(ToolTexts.KeywordsTip);

            // One worker is created per Search call and reused for every click; the button stays
            // disabled while it runs, so RunWorkerAsync is not called while busy.
            var bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true; //如果想实时在界面上显示执行结果，一定要记得把相应的属性设置为true

            bgw.DoWork += (object a, DoWorkEventArgs b) =>
            {


                var arg = (FileLinkExtractArgs)b.Argument;

                bgw.ReportProgress(80, ToolTexts.FindingFilesText);
                // The join keeps files whose lowercased extension equals an entry of Exts; a file
                // with no extension gives "" and matches only when CbxNo added "".
                var files = DirectoryHelper.GetFiles(arg.Dir).Join(arg.Exts, p => System.IO.Path.GetExtension(p)?.ToLower(), p => p, (p, q) => p).ToList();
                bgw.ReportProgress(80, string.Format(ToolTexts.FilesFoundText, files.Count));

                // With no matching files the worker ends here, creating no folder and opening
                // nothing.
                if (files.Count == 0)
                {
                    return;
                }

                var urls = new List<string>();
                // Keywords are separated by '|' with empty parts dropped, so "a||b|" gives ["a",
                // "b"].
                var ws = arg.Word.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                for (int i = 0; i < files.Count; i++)
                {
                    var item = files[i];
                    bgw.ReportProgress(80, string.Format(ToolTexts.SearchProgressText
                        , i + 1, files.Count
                        , item));

                    var txt = FileHelper.ReadText(item);
                    var arg2 = new LinkTermRule() { CheckBoundary = false, List = ws };

                    var urls2 = TermExtractor.A(txt, arg2, default(ElementKind));

                    if (urls2 == null || urls2.Count == 0) continue;
                    // Drops links already collected, using ComparerConstants.Sc, so each file adds only new ones.
                    var arg3 = urls2.Except(urls, ComparerConstants.Sc).ToList();

                    if ((arg3.Count == 0)) continue;

                    if (arg.Ph)
                    {
                        var url = $"http://www.demo.com";
                        var itemP = item.Replace(arg.Dir.TrimEndSlash(), "").Replace("\\", "/");
                        var itemU = new Uri(url + itemP);
                        var us = arg3.Select(p => itemU.ToAbsoluteUrl(p)).ToList();
                        urls.AddRange(us);
                    }
                    else
                        urls.AddRange(arg3);

                    // Percentage 50 tells ProgressChanged that UserState is this file's list of
                    // new links.
                    bgw.ReportProgress(50, arg3);

                }

                var baseDir = AppSettings.DataFolder + ToolTexts.WebsiteFolder + MiscTexts.SearchLinksFolder;
                var dir = baseDir;
                var i2 = 0;
                // Picks the first folder name not yet in use: base, then base_1, base_2 and so on.
                while (System.IO.Directory.Exists(dir))
                {
                    i2++;
                    dir = string.Format("{0}_{1}", baseDir, i2);
                }
                dir.CreateDir();
                var xtr = urls.Distinct(ComparerConstants.Sc).ToList();

                var j = 0;
                // Links are written in batches of up to 20000 per file, numbered from 1 by j, so
                // 45000 links give three files holding 20000, 20000 and 5000.
                xtr.ForBatch(20000, items =>
                {
                    j++;
                    System.IO.File.WriteAllText(string.Format(ToolTexts.ResultFileFormat, dir, j), string.Join(Environment.NewLine, items));
                });

            
 

                bgw.ReportProgress(80
                    , string.Format(ToolTexts.LinksFoundText, 
                        xtr.Count, dir));

                ShellTools.OpenUrl(dir);

                // The first result file is opened only if it was written.
                var cxl = dir + ToolTexts.FirstResultFile;
                if (System.IO.File.Exists(cxl))
                {
                    ShellTools.OpenUrl(cxl);
                }
            };

            bgw.ProgressChanged += (object a, ProgressChangedEventArgs b) =>
            {

                // Percentage is used as a message kind rather than a progress value: 50 means a
                // link list and 80 a status text.
                if (b.ProgressPercentage == 50)
                {
                    var urls = (List<string>)b.UserState;
                    m.TbxMsg.Text = string.Join(Environment.NewLine, urls);
                }
                if (b.ProgressPercentage == 80)
                {
                    m.TbxMsg.Text = b.UserState.ToString();
                }
            };
            bgw.RunWorkerCompleted += (object a, RunWorkerCompletedEventArgs b) =>
            {
                // An exception in the search is shown in place of the progress line.
                if (b.Error != null) m.TbxMsg.Text = b.Error.Message;
                m.BtnSearch.Enabled = true;
                m.BtnSearch.Text = ToolTexts.StartSearchText;
            };

            // Checks run in order: at least one file type, a non-empty folder that exists, then
            // keywords; each failure returns before the worker starts.
            m.BtnSearch.Click += (object a, EventArgs b) =>
            {
                var type = new List<string>();
                if (m.CbxHtml.Checked) type.Add(Ku.UkText);
                if (m.CbxJs.Checked) type.Add(LinkSearchExtensions.ScriptExtension);
                if (m.CbxCss.Checked) type.Add(LinkSearchExtensions.StyleExtension);
                // An empty entry selects files that have no extension.
                if (m.CbxNo.Checked) type.Add("");
                if (type.Count == 0)
                {

                    UiHelper.Message(self.ParentForm, ToolTexts.ChooseFileTypePrompt, 1000);
                    return;
                }

                var dir = m.TbxDir.Text.Trim();
                if (dir.IsWhiteSpace())
                {
                    m.TbxDir.Focus();
                    return;
                }

                if (!System.IO.Directory.Exists(dir))
                {
                    UiHelper.Message(self.ParentForm, ToolTexts.FolderMissingText, 1000);
                    m.TbxDir.Select();
                    return;
                }

                var words = m.TbxWord.Text.Trim();
                if (words.IsWhiteSpace())
                {
                    UiHelper.Message(self.ParentForm, ToolTexts.EnterKeywordPrompt, 1000);
                    m.TbxWord.Select();
                    return;
                }
                var arg = new FileLinkExtractArgs() { Exts = type, Dir = dir, Word = words, Ph = m.CbxPh.Checked };
                bgw.RunWorkerAsync(arg);
                m.BtnSearch.Enabled = false;
                m.BtnSearch.Text = ToolTexts.SearchingText;
            };
        }


    }
}
