using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.MainForm;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 批量文件下载: UrlImportPanel → DownloadPanel → DownloadReportWriter, on a local
    /// listener serving two files and one missing address.
    /// </summary>
    public class FileJobTests
    {
        private static JobSite Site()
        {
            var site = new JobSite();
            site.Add("/files/a.txt", "text/plain", Encoding.UTF8.GetBytes("file a"));
            site.Add("/get?id=7", "application/octet-stream", Encoding.UTF8.GetBytes("%PDF-1.4 file b"), r => r.AddHeader("Content-Disposition", "attachment; filename=\"report.pdf\""));
            return site;
        }

        /// <summary>
        /// Pastes the addresses into the first step and runs the second with the given 文件结构
        /// choice; returns the panel's message and the addresses the second step kept.
        /// </summary>
        private static (string Msg, string[] Kept) Run(JobSite site, string dir, string[] lines, int structure)
        {
            using (var form = new Form())
            {
                var panel = JobSite.Next(form, new UrlImportPanel(), string.Join("\r\n", lines));
                Assert.IsType<DownloadPanel>(panel);
                JobSite.Find<ComboBox>(panel, "cbFt").SelectedIndex = structure;
                var kept = JobSite.Find<Control>(panel, "tbUrl").Controls.OfType<RichTextBox>().Single().Lines.Where(p => p.Length > 0).ToArray();
                return (site.Run(panel, dir), kept);
            }
        }

        [Fact]
        public void FilesAreSavedAndTheMissingOneIsReported()
        {
            using (var site = Site())
            {
                var lines = new[] { site.Base + "get?id=7", site.Base + "files/missing.zip", site.Base + "files/a.txt" };
                var dir = Path.Combine(site.Root, "save");
                var (msg, kept) = Run(site, dir, lines, 0);

                // The trial keeps the first two addresses; the third is never fetched.
                Assert.Equal(lines.Take(2), kept);
                Assert.DoesNotContain("/files/a.txt", site.Requests);
                Assert.Contains("/files/missing.zip", site.Requests);

                // The run's one result, read back (and removed) from the results store: a success,
                // whose save folder the panel names.
                var parts = DownloadTexts.DoneAndLocationTexts.Split('|');
                Assert.Equal(parts[0] + Environment.NewLine + parts[1] + FilePaths.GetSaveDirPath(), msg);
                Assert.Empty(new Tool.DataAccess.BatchResultStore<Tool.Models.Res>().GetListAndDelete());

                // The file under its address's path and name, with the extension its
                // Content-Disposition gives (the address has none); the report beside it.
                var files = JobSite.Files(dir);
                Assert.Equal(new[] { "site_127.0.0.1/get.pdf", "site_127.0.0.1/" + AppConstants.IndexFileName }, files);
                Assert.Equal("%PDF-1.4 file b", File.ReadAllText(Path.Combine(dir, files[0])));

                // DownloadReportWriter: one saved, one failed, the failed address listed.
                var report = File.ReadAllText(Path.Combine(dir, files[1]), Encoding.UTF8);
                Assert.Contains(string.Format(ReportTexts.DownloadSummary, 1, 1, FilePaths.GetSaveDirPath()), report);
                Assert.Contains(string.Format(ReportTexts.DownloadRow, 1, site.Base + "get?id=7", "get.pdf", "15 B"), report);
                Assert.Contains(ReportTexts.FailedHeading, report);
                Assert.Contains(string.Format(ReportTexts.Paragraph, site.Base + "files/missing.zip"), report);
            }
        }

        [Fact]
        public void CookieButtonTakesTheFirstNonBlankAddress()
        {
            using (var site = Site())
            using (var form = new DwrUi.Forms.BaseForm())
            using (var timer = new Timer { Interval = 50 })
            {
                var panel = JobSite.Next(form, new UrlImportPanel(), site.Base + "files/a.txt");
                var box = JobSite.Find<Control>(panel, "tbUrl").Controls.OfType<RichTextBox>().Single();
                // The cookie window the button opens: note its address, then close it.
                var seen = new List<string>();
                timer.Tick += (s, e) =>
                {
                    var cbs = Application.OpenForms.OfType<CookieFetchForm>().FirstOrDefault();
                    if (cbs == null) return;
                    seen.Add(cbs.Controls.OfType<Control>().SelectMany(p => p.Controls.OfType<TextBox>()).First().Text);
                    cbs.Close();
                };
                timer.Start();
                // An empty address box, then one whose first line is blank.
                foreach (var text in new[] { "", "\n" + site.Base + "files/a.txt" })
                {
                    box.Text = text;
                    JobSite.Find<Button>(panel, "btnCu").PerformClick();
                }
                Assert.Equal(new[] { "", site.Base + "files/a.txt" }, seen);
            }
        }

        [Fact]
        public void SecondFileStructurePutsTheFilesInTheFileFolder()
        {
            using (var site = Site())
            {
                var lines = new[] { site.Base + "files/a.txt", site.Base + "get?id=7" };
                var dir = Path.Combine(site.Root, "save");
                Run(site, dir, lines, 1);

                // Not the site's folders: every file in the file folder of the settings.
                var folder = new Tool.Models.SiteSettings().T6.Trim('/');
                Assert.Equal(new[] { "site_127.0.0.1/" + AppConstants.IndexFileName, "site_127.0.0.1/" + folder + "/a.txt", "site_127.0.0.1/" + folder + "/get.pdf" }, JobSite.Files(dir));
            }
        }
    }
}
