using System;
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
    /// 生成整站网址 and 检查网站死链接, each run from its first step on a local site
    /// whose home page links to a page that is missing.
    /// </summary>
    public class LinkJobTests
    {
        private static JobSite Site()
        {
            var site = new JobSite();
            site.Page("/", "Home", "<a href=\"/a.html\">A</a> <a href=\"/missing.html\">Missing</a>");
            site.Page("/a.html", "A", "<a href=\"/\">Home</a>");
            return site;
        }

        private static bool Skipped()
        {
            var logs = Directory.Exists(AppSettings.DataFolder + "Logs") ? string.Join("\n", Directory.GetFiles(AppSettings.DataFolder + "Logs").Select(File.ReadAllText)) : "";
            return logs.Contains(Tw.Jf.Substring(0, Tw.Jf.IndexOf('{')));
        }

        [Fact]
        public void UrlListHoldsTheSitePages()
        {
            using (var site = Site())
            {
                var dir = Path.Combine(site.Root, "save");
                string msg;
                using (var form = new Form())
                {
                    var panel = JobSite.Next(form, new UrlEntryPanel(), site.Base);
                    Assert.IsType<SiteUrlsPanel>(panel);
                    msg = site.Run(panel, dir);
                }

                Assert.StartsWith(ButtonTexts.Wp.Split('|')[0], msg);
                // One file of addresses (5000 or fewer), the one the panel opens after the run.
                var files = JobSite.Files(dir);
                var list = Assert.Single(files);
                Assert.EndsWith(ResultFileNames.Sw, "/" + list);
                var urls = File.ReadAllText(Path.Combine(dir, list), Encoding.UTF8).Split(new[] { "\r\n" }, StringSplitOptions.None).ToList();

                // The site's pages that were reached, the start page first; not the missing page.
                Assert.Equal(site.Base, urls.First());
                Assert.DoesNotContain(site.Base + "missing.html", urls);
                Assert.Equal(urls.Count, urls.Distinct().Count());
                Assert.Subset(new[] { site.Base, site.Base + "a.html" }.ToHashSet(), urls.ToHashSet());
                if (!Skipped())
                {
                    Assert.Equal(2, urls.Count);
                }
            }
        }

        [Fact]
        public void ReportNamesTheMissingPageAndThePageLinkingToIt()
        {
            using (var site = Site())
            {
                var dir = Path.Combine(site.Root, "save");
                string msg;
                using (var form = new Form())
                {
                    var panel = JobSite.Next(form, new Sdl(), site.Base);
                    Assert.IsType<DeadLinkPanel>(panel);
                    msg = site.Run(panel, dir);
                }

                Assert.StartsWith(ButtonTexts.Wp.Split('|')[0], msg);
                var report = Assert.Single(JobSite.Files(dir));
                Assert.Equal(AppConstants.IndexFileName, Path.GetFileName(report));
                var html = File.ReadAllText(Path.Combine(dir, report), Encoding.UTF8);

                if (site.Requests.Contains("/missing.html"))
                {
                    // One page holds a broken link: the home page, with the link as it is written
                    // there. The report has no column for the status the missing page answered.
                    Assert.Contains(string.Format(ReportTexts.DeadLinkPageCount, 1), html);
                    Assert.Contains(string.Format(ReportTexts.DeadLinkRowStart, 1, site.Base, site.Base) + string.Format(ReportTexts.LineItem, "/missing.html") + ReportTexts.RowEnd, html);
                    Assert.DoesNotContain("a.html", html);
                }
                else
                {
                    // The trial skipped the link: nothing to report.
                    Assert.True(Skipped());
                    Assert.Contains(ReportTexts.NoDeadLinks, html);
                }
                if (!Skipped())
                {
                    Assert.Contains("/missing.html", site.Requests);
                }
            }
        }
    }
}
