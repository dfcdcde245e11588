using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tool.Common;
using Tool.DataAccess;
using Tool.Handler;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 整站下载, 批量网页下载 and 批量整站下载 against a small site served by an
    /// HttpListener on 127.0.0.1, on an unlicensed install in its trial (A19 false, trial end A17
    /// tomorrow). The job tests go through the main window's pages as the program joins them (first
    /// step → second step → its start button); the rule tests run the pipeline as those pages run it
    /// (CrawlWorkflow.GetSetting → SettingsApplier.ApplySettings → UrlProcessor.ProcessUrls).
    /// The trial cuts pages and links at random (each cut is logged), so where a cut explains a
    /// missing page or link the tests check that the cut was logged instead.
    /// </summary>
    public class PipelineTests : IDisposable
    {
        private readonly string _root;
        private readonly HttpListener _listener;
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> _site = new Dictionary<string, KeyValuePair<string, byte[]>>();
        private readonly List<string> _requests = new List<string>();
        private readonly string _base;

        // The saved state that the tests change, put back in Dispose.
        private readonly string _d5;
        private readonly string _baseFolder;
        private readonly string _rootPath;
        private readonly DateTime _a17;
        private readonly bool _a19;
        private readonly SiteSettings _config;
        private readonly string _tempSaveDir;
        private readonly string _saveDir;
        private readonly int _a13;
        private readonly int _a14;
        private readonly Task[] _a12;
        private readonly SynchronizationContext _context;

        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        public PipelineTests()
        {
            _d5 = AppSettings.DataFolder;
            _baseFolder = AppGlobals.BaseFolder;
            _rootPath = AppGlobals.RootPath;
            _a17 = AppGlobals.A17;
            _a19 = AppGlobals.A19;
            _config = SharedState.Config;
            _tempSaveDir = SharedState.TempSaveDir;
            _saveDir = SharedState.SaveDir;
            _a13 = AppGlobals.A13;
            _a14 = AppGlobals.A14;
            _a12 = AppGlobals.A12;
            _context = SynchronizationContext.Current;

            _root = Path.Combine(Path.GetTempPath(), "pl_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_root);
            // The program's data folder (temp files and LiteDB stores) and the save folder.
            AppSettings.DataFolder = Path.Combine(_root, "data") + Path.DirectorySeparatorChar;
            AppGlobals.BaseFolder = AppSettings.DataFolder;
            AppGlobals.A19 = false;
            // A new install is in its trial period: the trial ends after the run.
            AppGlobals.A17 = DateTime.Now.AddDays(1);
            SharedState.Config = new SiteSettings();
            AppSettings.IsStopped = false;
            // The start-up tasks the first steps wait for are done.
            AppGlobals.A12 = new Task[0];

            var port = FreePort();
            _base = $"http://127.0.0.1:{port}/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(_base);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            try
            {
                _listener.Stop();
                _listener.Close();
            }
            catch (Exception)
            {
            }
            AppSettings.DataFolder = _d5;
            AppGlobals.BaseFolder = _baseFolder;
            AppGlobals.RootPath = _rootPath;
            AppGlobals.A17 = _a17;
            AppGlobals.A19 = _a19;
            SharedState.Config = _config;
            SharedState.TempSaveDir = _tempSaveDir;
            SharedState.SaveDir = _saveDir;
            AppGlobals.A13 = _a13;
            AppGlobals.A14 = _a14;
            AppGlobals.A12 = _a12;
            AppSettings.IsStopped = false;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                Directory.Delete(_root, true);
            }
            catch (Exception)
            {
            }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var path = ctx.Request.Url.AbsolutePath;
                lock (_requests)
                {
                    _requests.Add(path);
                }
                if (_site.TryGetValue(path, out var page))
                {
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = page.Key;
                    ctx.Response.ContentLength64 = page.Value.Length;
                    ctx.Response.OutputStream.Write(page.Value, 0, page.Value.Length);
                }
                else
                {
                    ctx.Response.StatusCode = 404;
                }
                ctx.Response.Close();
            }
        }

        private void Page(string path, string html) => _site[path] = new KeyValuePair<string, byte[]>("text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));

        private void File(string path, string type, byte[] body) => _site[path] = new KeyValuePair<string, byte[]>(type, body);

        private static string Html(string title, string body) =>
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title>" +
            "<link rel=\"stylesheet\" href=\"/css/site.css\"><script src=\"/js/app.js\"></script></head><body>" + body + "</body></html>";

        /// <summary>
        /// Three linked pages, a stylesheet with a background image, a picture and a script; /c.html
        /// is only reached from /sub/b.html (depth 3), /d.html only from /c.html (depth 4).
        /// </summary>
        private void SmallSite()
        {
            Page("/", Html("Home", "<a href=\"/a.html\">A</a> <a href=\"sub/b.html\">B</a><img src=\"/img/pic.png\">"));
            Page("/a.html", Html("A", "<a href=\"/\">Home</a> <a href=\"/sub/b.html\">B</a>"));
            Page("/sub/b.html", Html("B", "<a href=\"../a.html\">A</a> <a href=\"/c.html\">C</a><img src=\"../img/pic.png\">"));
            Page("/c.html", Html("C", "<a href=\"/d.html\">D</a>"));
            Page("/d.html", Html("D", "<p>end</p>"));
            File("/css/site.css", "text/css", Encoding.UTF8.GetBytes("body{background:url(../img/bg.png) no-repeat}"));
            File("/img/pic.png", "image/png", Png);
            File("/img/bg.png", "image/png", Png);
            File("/js/app.js", "application/javascript", Encoding.UTF8.GetBytes("var site = 1;"));
        }

        /// <summary>
        /// What one run left behind: the saved site's folder, the requests the site got, and whether
        /// the trial's random cuts happened (each is logged): Skipped, HyperLinkParser skipping the
        /// rest of a page's links (Tw.Jf, on one link in five); Halved, PathNameGenerator keeping
        /// the first half of the pages (FormatStrings.Jf with Limits.LimitOne, one run in three).
        /// </summary>
        private class RunResult
        {
            public string Dir;
            public List<string> Requests;
            public bool Skipped;
            public bool Halved;
        }

        /// <summary>
        /// Runs the download as SiteDownloadPanel does: the panel's values become the task settings,
        /// the depth and page count go to AppGlobals (A13, A14), and the worker runs the pipeline.
        /// Each run gets a fresh data folder and save folder.
        /// </summary>
        private RunResult Run(CrawlOptions options)
        {
            var run = Guid.NewGuid().ToString("N").Substring(0, 8);
            AppSettings.DataFolder = Path.Combine(_root, "data_" + run) + Path.DirectorySeparatorChar;
            AppGlobals.BaseFolder = AppSettings.DataFolder;
            options.DirPath = Path.Combine(_root, "site_" + run);
            if (string.IsNullOrWhiteSpace(options.Encoding))
            {
                options.Encoding = HtmlNames.DefaultEncoding;
            }
            lock (_requests)
            {
                _requests.Clear();
            }
            var cds = options.GetSetting(DownloadMode.SiteDownload);
            AppGlobals.A13 = cds.A9;
            AppGlobals.A14 = cds.A11;
            SettingsApplier.ApplySettings(cds);
            var ok = UrlProcessor.ProcessUrls(cds.A1, (m, step) => { });
            Assert.True(ok, "ProcessUrls returned false");
            return Result();
        }

        /// <summary>
        /// The saved folder of the last run, the requests the site got and the trial's cuts logged
        /// in the data folder.
        /// </summary>
        private RunResult Result()
        {
            var logs = Directory.Exists(AppSettings.DataFolder + "Logs") ? string.Join("\n", Directory.GetFiles(AppSettings.DataFolder + "Logs").Select(p => System.IO.File.ReadAllText(p))) : "";
            lock (_requests)
            {
                return new RunResult
                {
                    Dir = FilePaths.GetSaveDirPath().Replace('\\', Path.DirectorySeparatorChar),
                    Requests = _requests.ToList(),
                    Skipped = logs.Contains(Tw.Jf.Substring(0, Tw.Jf.IndexOf('{'))),
                    Halved = logs.Contains(string.Format(FormatStrings.Jf, Limits.LimitOne))
                };
            }
        }

        private static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        private static void Pump(Func<bool> done, int seconds)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs a job as the user does: the first step (made by <paramref name="step"/>, as the menu
        /// makes it) hosted in a window, its 下一步 waited for (it is wired once the start-up tasks
        /// are done), its input typed (<paramref name="input"/>) and 下一步 clicked; on the second
        /// step the save folder typed and 开始下载 clicked, and the window's messages pumped until the
        /// run has ended (the second step sets its progress bar to 100 only then). Returns the text
        /// the second step shows at the end.
        /// </summary>
        private string RunPages(Func<UserControl> step, Action input, string save)
        {
            // The background workers report back to the window's thread, as in the program.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (var form = new Form { Width = 1100, Height = 720 })
            {
                var page = step();
                form.Controls.Add(page);
                form.Show();
                var next = Find<Button>(page, "btnStart");
                Pump(() => next.Enabled, 30);
                Assert.True(next.Enabled, "下一步 was not wired");
                input();
                next.PerformClick();

                Find<TextBox>(page, "txtPath").Text = save;
                var bar = Find<ProgressBar>(page, "pgb1");
                Find<Button>(page, "btnDl").PerformClick();
                Pump(() => bar.Value == 100, 180);
                var msg = Find<TextBox>(page, "txtMsg").Text;
                Assert.True(bar.Value == 100, "the run did not end: " + msg);
                return msg;
            }
        }

        /// <summary>
        /// Checks a saved page against the page served: same title (the trial may prefix it), and
        /// each link either points, relative to the saved page, at the saved copy of the page it
        /// linked to, or (its target not saved) into no saved file. A link to a saved page that was
        /// left as it was is allowed only when the trial's link cut was logged. Returns the links
        /// that were rewritten.
        /// </summary>
        private int CheckLinks(RunResult r, Dictionary<string, string> saved, string path)
        {
            var rewritten = 0;
            var file = Path.Combine(r.Dir, saved[path]);
            var html = System.IO.File.ReadAllText(file, Encoding.UTF8);
            var source = Encoding.UTF8.GetString(_site[path].Value);
            Assert.EndsWith(Title(source), Title(html));

            var before = Hrefs(source);
            var after = Hrefs(html);
            Assert.Equal(before.Count, after.Count);
            for (var i = 0; i < before.Count; i++)
            {
                var target = new Uri(new Uri(_base.TrimEnd('/') + path), before[i]).AbsolutePath;
                if (!saved.ContainsKey(target))
                {
                    Assert.False(!after[i].StartsWith("/") && !after[i].Contains(":") && System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(file), after[i])), $"{path}: {before[i]} -> {after[i]}");
                    continue;
                }
                if (after[i] == before[i])
                {
                    Assert.True(r.Skipped, $"{path}: {before[i]} not rewritten");
                    continue;
                }
                var local = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), after[i]));
                Assert.Equal(Path.GetFullPath(Path.Combine(r.Dir, saved[target])), local);
                rewritten++;
            }
            return rewritten;
        }

        /// <summary>
        /// The file name a page gets: its name and the page extension the download uses.
        /// </summary>
        private static string PageFile(string name) => name + EncodedStrings.UkText;

        private static string Title(string html)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);
            return doc.DocumentNode.SelectSingleNode("//title")?.InnerText ?? "";
        }

        private static List<string> Hrefs(string html)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);
            return (doc.DocumentNode.SelectNodes("//a[@href]")?.Select(p => p.GetAttributeValue("href", "")) ?? Enumerable.Empty<string>()).ToList();
        }

        /// <summary>
        /// The pages of <paramref name="saveAs"/> (served path → file relative to the save folder)
        /// that the run saved.
        /// </summary>
        private static Dictionary<string, string> Saved(RunResult r, Dictionary<string, string> saveAs) =>
            saveAs.Where(p => System.IO.File.Exists(Path.Combine(r.Dir, p.Value))).ToDictionary(p => p.Key, p => p.Value);

        /// <summary>
        /// What the second step shows at the end of a run that saved pages: done, and the folder.
        /// </summary>
        private static string Done() => ButtonTexts.Wp.Split('|')[0] + Environment.NewLine + ButtonTexts.Wp.Split('|')[1] + FilePaths.GetSaveDirPath();

        /// <summary>
        /// 整站下载 as the user runs it: the address typed into Smn, 下一步, the save folder typed
        /// into SiteDownloadPanel, 开始下载.
        /// </summary>
        [Fact]
        public void WholeSiteDownloadFromTheMainWindow()
        {
            SmallSite();
            Smn smn = null;
            var msg = RunPages(() => smn = new Smn(), () => smn.tbxUrl.Text = _base, Path.Combine(_root, "save"));
            var r = Result();
            var saved = Saved(r, new Dictionary<string, string> { { "/", PageFile("index") }, { "/a.html", PageFile("a") }, { "/sub/b.html", "sub/" + PageFile("b") } });

            // The home page and the two pages it links to, unless the trial cut them.
            if (!r.Halved)
            {
                Assert.Contains("/", saved.Keys);
            }
            if (!r.Skipped && !r.Halved)
            {
                Assert.Equal(3, saved.Count);
            }
            Assert.True(saved.Count > 0 || r.Halved, "nothing saved");
            Assert.Equal(saved.Count > 0 ? Done() : string.Format(TipTexts.Zy, Environment.NewLine, Environment.NewLine), msg);

            // The saved pages link to each other's saved copies.
            var rewritten = saved.Keys.Sum(p => CheckLinks(r, saved, p));
            if (!r.Skipped && !r.Halved)
            {
                Assert.Equal(new List<string> { PageFile("a"), "sub/" + PageFile("b") }, Hrefs(System.IO.File.ReadAllText(Path.Combine(r.Dir, PageFile("index")), Encoding.UTF8)));
            }
            Assert.True(rewritten > 0 || r.Skipped || r.Halved, "no link rewritten");

            // An unlicensed install gets no page resources: SettingsLoader turns the stylesheet,
            // script, picture and background analysis on for a licensed install only. Their
            // references point at the original site, and nothing of them is fetched or saved.
            if (saved.ContainsKey("/"))
            {
                var home = System.IO.File.ReadAllText(Path.Combine(r.Dir, PageFile("index")), Encoding.UTF8);
                Assert.Contains("href=\"" + _base + "css/site.css\"", home);
                Assert.Contains("src=\"" + _base + "img/pic.png\"", home);
            }
            var files = Directory.Exists(r.Dir) ? Directory.GetFiles(r.Dir, "*", SearchOption.AllDirectories) : new string[0];
            Assert.DoesNotContain(files, p => p.EndsWith(".css") || p.EndsWith(".png") || p.EndsWith(".js"));
            Assert.DoesNotContain("/css/site.css", r.Requests);
            Assert.DoesNotContain("/img/bg.png", r.Requests);
            Assert.DoesNotContain("/js/app.js", r.Requests);
        }

        /// <summary>
        /// 批量网页下载 as the user runs it: two addresses (and an empty line) typed into Pbh, 下一步,
        /// the save folder typed into its second step, 开始下载. Each page is saved, with no page it
        /// links to (depth 1).
        /// </summary>
        [Fact]
        public void BatchPageDownloadFromTheMainWindow()
        {
            SmallSite();
            Page("/a.html", Html("A", "<a href=\"/sub/b.html\">B</a> <a href=\"/c.html\">C</a>"));
            Pbh pbh = null;
            var msg = RunPages(() => pbh = new Pbh(), () => pbh.tbUrls.rtb.Text = _base + "a.html\n\n" + _base + "sub/b.html", Path.Combine(_root, "save"));
            var r = Result();
            var saved = Saved(r, new Dictionary<string, string> { { "/a.html", PageFile("a") }, { "/sub/b.html", "sub/" + PageFile("b") } });

            Assert.Contains("/a.html", r.Requests);
            Assert.Contains("/sub/b.html", r.Requests);
            Assert.DoesNotContain("/c.html", r.Requests);
            Assert.DoesNotContain("/", r.Requests);
            // Both pages, unless the trial kept only the first half of them.
            Assert.Equal(r.Halved ? 1 : 2, saved.Count);
            Assert.Equal(Done(), msg);

            // The two pages link to each other's saved copies; C, not downloaded, is not local.
            var rewritten = saved.Keys.Sum(p => CheckLinks(r, saved, p));
            Assert.True(rewritten > 0 || r.Skipped || r.Halved, "no link rewritten");
        }

        /// <summary>
        /// 批量整站下载 (its menu item hidden; the saved mode can select it): each address is
        /// downloaded as a whole site on its own, and the results are summed up in a report page.
        /// The stop flag that a 停止下载 in an earlier job leaves set must not end this one after
        /// its first site.
        /// </summary>
        [Fact]
        public void BatchSiteDownloadRunsEachSite()
        {
            SmallSite();
            AppSettings.IsStopped = true;
            Sbt sbt = null;
            var msg = RunPages(() => sbt = new Sbt(), () => sbt.tbUrls.rtb.Text = _base + "\n" + _base + "c.html", Path.Combine(_root, "save"));
            var r = Result();

            // The first site from its home page (its depth capped by the trial, so no /c.html), the
            // second from /c.html, which links to /d.html (unless the trial skipped the link).
            Assert.Contains("/", r.Requests);
            Assert.Contains("/c.html", r.Requests);
            if (!r.Skipped)
            {
                Assert.Contains("/d.html", r.Requests);
            }
            var report = System.IO.File.ReadAllText(PathHelper.FullPath, Encoding.UTF8);
            Assert.Contains("href=\"" + _base + "\"", report);
            Assert.Contains("href=\"" + _base + "c.html\"", report);
            Assert.Equal(DownloadTexts.DoneAndLocationTexts.Split('|')[0] + Environment.NewLine + DownloadTexts.DoneAndLocationTexts.Split('|')[1] + PathHelper.BasePath, msg);
        }

        [Fact]
        public void DepthLimitStopsTheCrawl()
        {
            SmallSite();
            var r = Run(new CrawlOptions { Url = new List<string> { _base }, Depth = 1, Pn = 100 });

            // The start page is level 1; depth 1 fetches no page it links to. It is saved, unless
            // the trial kept the first half (none) of the one page.
            Assert.Contains("/", r.Requests);
            Assert.DoesNotContain("/a.html", r.Requests);
            Assert.DoesNotContain("/sub/b.html", r.Requests);
            Assert.Equal(!r.Halved, System.IO.File.Exists(Path.Combine(r.Dir, PageFile("index"))));
        }

        [Fact]
        public void TrialCapsTheDepth()
        {
            SmallSite();
            var r = Run(new CrawlOptions { Url = new List<string> { _base }, Depth = 10, Pn = 100 });

            // The trial's maximum depth (Eb.Nk: 2) applies whatever the panel asks for: the pages
            // the start page links to (level 2) are fetched, /c.html (level 3) is not.
            Assert.Equal(2, ReadyGate.ValueOrFixed(10));
            Assert.Equal(1, ReadyGate.ValueOrFixed(1));
            Assert.DoesNotContain("/c.html", r.Requests);
            Assert.DoesNotContain("/d.html", r.Requests);
            if (!r.Skipped)
            {
                Assert.Contains("/a.html", r.Requests);
                Assert.Contains("/sub/b.html", r.Requests);
            }
        }

        [Fact]
        public void PageCountLimitsTheCrawl()
        {
            SmallSite();
            var r = Run(new CrawlOptions { Url = new List<string> { _base }, Depth = 5, Pn = 2 });
            var linked = r.Requests.Where(p => p == "/a.html" || p == "/sub/b.html").Distinct().ToList();

            // Two pages: the start page and one of the two it links to.
            Assert.True(linked.Count <= 1, string.Join(",", linked));
            if (!r.Skipped)
            {
                Assert.Single(linked);
            }

            // The trial's page count (Eb.Nk: 100) caps a larger request.
            Assert.Equal(100, ReadyGate.ValueOrRandom(5000));
            Assert.Equal(2, ReadyGate.ValueOrRandom(2));
        }

        [Fact]
        public void ExcludeRuleDropsMatchingLinks()
        {
            SmallSite();
            var r = Run(new CrawlOptions { Url = new List<string> { _base }, Depth = 5, Pn = 100, ExpUrl = "sub/" });

            Assert.DoesNotContain("/sub/b.html", r.Requests);
            if (!r.Skipped)
            {
                Assert.Contains("/a.html", r.Requests);
            }
        }

        [Fact]
        public void IncludeRuleIsLockedInTheTrial()
        {
            SmallSite();
            var r = Run(new CrawlOptions { Url = new List<string> { _base }, Depth = 5, Pn = 100, IncludeUrl = "b.html" });

            // Only a licensed install keeps the include list (SettingsApplier); in the trial every
            // link of the site is followed.
            Assert.Empty(AppSettings.A2);
            if (!r.Skipped)
            {
                Assert.Contains("/a.html", r.Requests);
                Assert.Contains("/sub/b.html", r.Requests);
            }
        }

        /// <summary>
        /// Queuing the files of a run for download (PageFileSync), addresses compared ignoring case
        /// as by default: a file row without an address does not stop the other files from being
        /// queued.
        /// </summary>
        [Fact]
        public void FileWithoutAnAddressDoesNotStopTheQueue()
        {
            var mode = AppSettings.CurrentMode;
            AppSettings.CurrentMode = CrawlMode.A;
            SharedState.TempSaveDir = "Cache/sync";
            try
            {
                new TableDataAccess().InsertBulk(new List<ResourceRecord>
                {
                    new ResourceRecord { FileCustomType = 2 },
                    new ResourceRecord { FileCustomType = 2, ObjectUrl = _base + "doc.pdf" }
                });
                PageFileSync.Synchronize(new DownloadPlan(), m => { });

                Assert.Contains(new UrlDataAccess().GetList<DownloadFile>(), p => p.ObjectUrl == _base + "doc.pdf");
            }
            finally
            {
                AppSettings.CurrentMode = mode;
            }
        }

        [Fact]
        public void OnlyOneStartAddressInTheTrial()
        {
            SmallSite();
            var r = Run(new CrawlOptions { Url = new List<string> { _base + "c.html", _base + "a.html" }, Depth = 1, Pn = 100 });

            Assert.Contains("/c.html", r.Requests);
            Assert.DoesNotContain("/a.html", r.Requests);
        }
    }
}
