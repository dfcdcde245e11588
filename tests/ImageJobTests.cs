using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// A small site on a local HttpListener and a job panel of the main window run on it as the
    /// user runs it: the panel hosted in a window, its save folder typed in, its start button
    /// clicked, the window's messages pumped until the panel shows the end of the run. The state
    /// the run changes is put back in Dispose. The install is unlicensed (A19 false); the test sets
    /// the trial end (A17) to tomorrow, which the program itself never sets (without it the page
    /// fetches of an unlicensed install are refused).
    /// </summary>
    internal sealed class JobSite : IDisposable
    {
        internal readonly string Root;
        internal readonly string Base;
        internal readonly List<string> Requests = new List<string>();
        private readonly HttpListener _listener;
        private readonly Dictionary<string, Action<HttpListenerResponse>> _site = new Dictionary<string, Action<HttpListenerResponse>>();

        private readonly string _d5;
        private readonly string _baseFolder;
        private readonly string _rootPath;
        private readonly DateTime _a17;
        private readonly bool _a19;
        private readonly bool _a15;
        private readonly int _a13;
        private readonly int _a14;
        private readonly SiteSettings _config;
        private readonly string _tempSaveDir;
        private readonly string _saveDir;
        private readonly int[] _widths;
        private readonly int[] _heights;
        private readonly int[] _offsets;
        private readonly bool _isDebug;
        private readonly SynchronizationContext _context;

        /// <summary>
        /// The data folder, one for the whole test run: a panel's results store (DownloadPanel's
        /// static BatchResultStore) keeps the folder it was first made in, as the program, whose data folder
        /// never changes.
        /// </summary>
        private static readonly string Data = Path.Combine(Path.GetTempPath(), "jobdata_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        static JobSite()
        {
            EventHandler delete = (s, e) =>
            {
                try
                {
                    Directory.Delete(Data, true);
                }
                catch (Exception)
                {
                }
            };
            // The test runner unloads the tests' domain (or ends the process) when it is done.
            AppDomain.CurrentDomain.DomainUnload += delete;
            AppDomain.CurrentDomain.ProcessExit += delete;
        }

        internal JobSite()
        {
            _d5 = AppSettings.DataFolder;
            _baseFolder = AppGlobals.BaseFolder;
            _rootPath = AppGlobals.RootPath;
            _a17 = AppGlobals.A17;
            _a19 = AppGlobals.A19;
            _a15 = AppGlobals.A15;
            _a13 = AppGlobals.A13;
            _a14 = AppGlobals.A14;
            _config = SharedState.Config;
            _tempSaveDir = SharedState.TempSaveDir;
            _saveDir = SharedState.SaveDir;
            _widths = AppGlobals.Widths;
            _heights = AppGlobals.Heights;
            _offsets = AppGlobals.SizesKb;
            _isDebug = AppGlobals.DropOriginalFolders;
            _context = SynchronizationContext.Current;

            Root = Path.Combine(Path.GetTempPath(), "job_" + Guid.NewGuid().ToString("N"));
            AppSettings.DataFolder = Data;
            // Each run's log on its own, for the trial cuts it records.
            try
            {
                Directory.Delete(Data + "Logs", true);
            }
            catch (Exception)
            {
            }
            AppGlobals.BaseFolder = AppSettings.DataFolder;
            AppGlobals.A19 = false;
            // Online (the offline state cuts the start addresses and the export short).
            AppGlobals.A15 = false;
            AppGlobals.A17 = DateTime.Now.AddDays(1);
            SharedState.Config = new SiteSettings();
            AppSettings.IsStopped = false;
            // The panels' background workers report back to the window's thread, as in the program.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Base = $"http://127.0.0.1:{port}/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(Base);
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
            AppGlobals.A15 = _a15;
            AppGlobals.A13 = _a13;
            AppGlobals.A14 = _a14;
            SharedState.Config = _config;
            SharedState.TempSaveDir = _tempSaveDir;
            SharedState.SaveDir = _saveDir;
            AppGlobals.Widths = _widths;
            AppGlobals.Heights = _heights;
            AppGlobals.SizesKb = _offsets;
            AppGlobals.DropOriginalFolders = _isDebug;
            AppSettings.IsStopped = false;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                Directory.Delete(Root, true);
            }
            catch (Exception)
            {
            }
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
                var path = ctx.Request.Url.PathAndQuery;
                lock (Requests)
                {
                    Requests.Add(path);
                }
                try
                {
                    if (_site.TryGetValue(path, out var answer))
                    {
                        ctx.Response.StatusCode = 200;
                        answer(ctx.Response);
                    }
                    else
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        internal void Add(string path, string type, byte[] body, Action<HttpListenerResponse> headers = null)
        {
            _site[path] = r =>
            {
                r.ContentType = type;
                headers?.Invoke(r);
                r.ContentLength64 = body.Length;
                r.OutputStream.Write(body, 0, body.Length);
            };
        }

        internal void Page(string path, string title, string body) =>
            Add(path, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body>" + body + "</body></html>"));

        internal static byte[] Picture(int width, int height, ImageFormat format)
        {
            using (var bmp = new Bitmap(width, height))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.SteelBlue);
                }
                bmp.Save(ms, format);
                return ms.ToArray();
            }
        }

        internal static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        /// <summary>
        /// Pumps the window's messages until the condition holds (at most a minute).
        /// </summary>
        internal static void Pump(Func<bool> until)
        {
            var end = DateTime.Now.AddMinutes(1);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Shows the first step of a job in a window, waits for its Next button, types the input
        /// and clicks Next; returns the step that takes its place.
        /// </summary>
        internal static Control Next(Form form, UserControl step, string input)
        {
            form.Controls.Add(step);
            form.Show();
            var btn = Find<Button>(step, "btnStart");
            Pump(() => btn.Enabled);
            Assert.True(btn.Enabled);
            step.Controls.OfType<Control>().SelectMany(Flat).OfType<TextBoxBase>().First(p => p.Visible && !p.ReadOnly).Text = input;
            btn.PerformClick();
            Application.DoEvents();
            return step.Controls.Count == 1 && !(step.Controls[0] is GroupBox) ? step.Controls[0] : null;
        }

        private static IEnumerable<Control> Flat(Control c) => new[] { c }.Concat(c.Controls.OfType<Control>().SelectMany(Flat));

        /// <summary>
        /// Types the save folder into the job's second step, clicks its start button and pumps the
        /// window's messages until the run has ended (the panel sets its progress bar to 100 only
        /// then). Returns the panel's message box text.
        /// </summary>
        internal string Run(Control panel, string saveDir)
        {
            Find<TextBox>(panel, "txtPath").Text = saveDir;
            var bar = Find<ProgressBar>(panel, "pgb1");
            Find<Button>(panel, "btnDl").PerformClick();
            Pump(() => bar.Value == 100);
            Assert.Equal(100, bar.Value);
            return Find<TextBox>(panel, "txtMsg").Text;
        }

        internal static List<string> Files(string dir) =>
            Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(p => p.Substring(dir.Length).TrimStart('/', '\\').Replace('\\', '/')).OrderBy(p => p).ToList() : new List<string>();
    }

    /// <summary>
    /// 整站图片下载: SiteImageDownloadForm → SiteImageDownloader → UrlResourceExporter.
    /// </summary>
    public class ImageJobTests
    {
        private static string Md5(byte[] b)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return string.Concat(md5.ComputeHash(b).Select(p => p.ToString("x2")));
            }
        }

        [Fact]
        public void PicturesOfTwoSizesAreSavedWithinTheTrialRange()
        {
            using (var site = new JobSite())
            {
                var small = JobSite.Picture(40, 30, ImageFormat.Png);
                var big = JobSite.Picture(1200, 800, ImageFormat.Jpeg);
                // Pictures shown in the page, and the same pictures as files the page links to
                // (addresses without an extension, as a picture handler serves them).
                site.Page("/", "Home", "<img src=\"/img/small.png\"><img src=\"/img/big.jpg\"><a href=\"/photo?n=small\">small</a> <a href=\"/photo?n=big\">big</a>");
                site.Add("/img/small.png", "image/png", small);
                site.Add("/img/big.jpg", "image/jpeg", big);
                site.Add("/photo?n=small", "image/png", small);
                site.Add("/photo?n=big", "image/jpeg", big);

                var dir = Path.Combine(site.Root, "save");
                string msg;
                using (var form = new Form())
                {
                    var panel = JobSite.Next(form, new SiteImageDownloadForm(), site.Base);
                    Assert.IsType<SiteImageDownloader>(panel);
                    // The trial locks the filters at their widest range.
                    Assert.True(JobSite.Find<TextBox>(panel, "tbxWt").ReadOnly);
                    Assert.Equal(FormTexts.Aw, JobSite.Find<TextBox>(panel, "tbxWt").Text);
                    msg = site.Run(panel, dir);
                }

                Assert.StartsWith(ButtonTexts.Wp.Split('|')[0], msg);
                var saved = JobSite.Files(dir);
                var requests = site.Requests.ToList();
                var logs = Directory.Exists(AppSettings.DataFolder + "Logs") ? string.Join("\n", Directory.GetFiles(AppSettings.DataFolder + "Logs").Select(File.ReadAllText)) : "";
                var skipped = logs.Contains(Tw.Jf.Substring(0, Tw.Jf.IndexOf('{')));

                // An unlicensed install does not analyse a page's resources, so the pictures shown
                // in the page are neither fetched nor saved; the page itself is not saved either.
                Assert.DoesNotContain("/img/small.png", requests);
                Assert.DoesNotContain("/img/big.jpg", requests);
                Assert.All(saved, p => Assert.EndsWith(".jpg", p));

                // Each linked picture that was fetched is saved under the MD5 of its content, with
                // the picture extension the job gives an address that has none; both sizes pass
                // the trial's range (0-99999 pixels, 0-99999999 Kb), which the export applies.
                var expect = new Dictionary<string, string> { { "/photo?n=small", Md5(small) + ".jpg" }, { "/photo?n=big", Md5(big) + ".jpg" } };
                foreach (var p in expect)
                {
                    if (requests.Contains(p.Key))
                    {
                        Assert.Contains(saved, f => f.EndsWith("/" + p.Value));
                    }
                }
                Assert.Equal(requests.Count(p => expect.ContainsKey(p)), saved.Count);
                if (!skipped)
                {
                    Assert.Equal(2, saved.Count);
                }
                Assert.Equal(new[] { 0, 99999 }, AppGlobals.Widths);
                Assert.Equal(new[] { 0, 99999 }, AppGlobals.Heights);
                Assert.Equal(new[] { 0, 99999999 }, AppGlobals.SizesKb);
            }
        }

        [Fact]
        public void PanelLimitsFilterThePictures()
        {
            using (var site = new JobSite())
            {
                var small = Path.Combine(site.Root, "small.png");
                var big = Path.Combine(site.Root, "big.jpg");
                Directory.CreateDirectory(site.Root);
                File.WriteAllBytes(small, JobSite.Picture(40, 30, ImageFormat.Png));
                File.WriteAllBytes(big, JobSite.Picture(1200, 800, ImageFormat.Jpeg));

                // The width, height and size boxes of the panel, as the job hands them on
                // (CrawlWorkflow.GetSetting → SettingsApplier) to the picture check of the export.
                var cfm = CrawlWorkflow.GetSetting(new CrawlOptions { Url = new List<string> { site.Base }, WidthFrom = 0, WidthTo = 1000, HeightFrom = 0, HeightTo = 1000, SizeFrom = 0, SizeTo = 99999 }, CrawlMode.D);
                SettingsApplier.ApplySettings(cfm);
                Assert.True(WebResourceHelper.Img(small));
                Assert.False(WebResourceHelper.Img(big));

                cfm = CrawlWorkflow.GetSetting(new CrawlOptions { Url = new List<string> { site.Base }, WidthFrom = 100, WidthTo = 99999, HeightFrom = 0, HeightTo = 99999, SizeFrom = 0, SizeTo = 99999 }, CrawlMode.D);
                SettingsApplier.ApplySettings(cfm);
                Assert.False(WebResourceHelper.Img(small));
                Assert.True(WebResourceHelper.Img(big));
            }
        }
    }
}
