using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using Tool.Common;
using Tool.DataAccess;
using Tool.Handler;
using Tool.Models;
using Tool.Service;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// The export side of the download pipeline (Tool.Handler): saved-file path names, links in a
    /// page and a stylesheet rewritten to the saved files, and one page translated through the
    /// translation API's protocol by a local HttpListener on 127.0.0.1.
    /// Each test works in a fresh data folder (AppSettings.DataFolder) under the temp folder.
    /// </summary>
    public class ExportTests : IDisposable
    {
        private const string Site = "http://site.test/";

        private readonly string _root;
        private readonly string _d5, _baseFolder, _rootPath, _saveDir, _tempDir;
        private readonly RequestSettings _request;
        private readonly SiteSettings _config;

        public ExportTests()
        {
            _d5 = AppSettings.DataFolder;
            _baseFolder = AppGlobals.BaseFolder;
            _rootPath = AppGlobals.RootPath;
            _saveDir = SharedState.SaveDir;
            _tempDir = SharedState.TempSaveDir;
            _request = SharedState.RequestModel;
            _config = SharedState.Config;

            _root = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_root);
            AppSettings.DataFolder = _root + Path.DirectorySeparatorChar;
            AppGlobals.BaseFolder = AppSettings.DataFolder;
            AppGlobals.RootPath = Path.Combine(_root, "out");
            SharedState.SaveDir = "site";
            SharedState.TempSaveDir = "task";
            SharedState.RequestModel = new RequestSettings { FileEncoding = new UTF8Encoding(false), FileEncodingName = "utf-8" };
            SharedState.Config = new SiteSettings();

            // What CrawlWorkflow.RunCrawl sets up before the export: the default link selectors
            // and every step configured from the (default) settings.
            SettingsApplier.ApplySettings(new CrawlConfig());
            var c = SharedState.Config;
            SettingsLoader.Int(c);
            UrlRewriteSettings.A(c);
            DomainFilter.A(c, new List<string> { Site });
            NoiseStep.Configure(c);
            ReportExporter.A(c);
        }

        public void Dispose()
        {
            AppSettings.DataFolder = _d5;
            AppGlobals.BaseFolder = _baseFolder;
            AppGlobals.RootPath = _rootPath;
            SharedState.SaveDir = _saveDir;
            SharedState.TempSaveDir = _tempDir;
            SharedState.RequestModel = _request;
            SharedState.Config = _config;
            SettingsLoader.Int(_config);
            try { Directory.Delete(_root, true); } catch (Exception) { }
        }

        /// <summary>Writes a downloaded file into the task's temp folder; returns its temp path and name.</summary>
        private (string path, string name) Temp(string content)
        {
            var name = Guid.NewGuid().ToString("N") + ".tmp";
            var dir = Path.Combine(_root, "task", "t");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), content, new UTF8Encoding(false));
            return ("task/t/", name);
        }

        private static string Saved(string pathAndName) => File.ReadAllText(FilePaths.GetSaveDirPath() + pathAndName, Encoding.UTF8);

        #region path names

        [Fact]
        public void Saved_files_get_path_names_from_their_urls_and_clashes_are_resolved()
        {
            var pages = new (string url, string html)[]
            {
                (Site, "<html><body>home</body></html>"),
                (Site + "news/list.php?page=2", "<html><body>list 2</body></html>"),
                (Site + "docs/about.html", "<html><body>about</body></html>"),
                // The same file under another address: saved once, both addresses share it.
                (Site + "docs/about.html?from=menu", "<html><body>about</body></html>"),
            };
            var css = new (string url, string text)[]
            {
                (Site + "a/site.css", "body{color:red}"),
                // Same path and name as the first, other content: one of them is renamed.
                (Site + "b/../a/site.css?v=2", "body{color:blue}"),
            };
            var da = new UrlDataAccess();
            var temps = new MainDataAccessor();
            var records = new List<TempFileInfo>();
            da.InsertBulk(pages.Select((p, i) => new FileItem { ObjectUrl = p.url, PageUrl = Site, Depth = i == 0 ? 1 : 2, FileCustomType = 1, FileExtensionName = ".html", HttpStatusCode = 200, IsDown = true }).ToList());
            foreach (var p in pages)
            {
                var t = Temp(p.html);
                records.Add(new TempFileInfo { Url = p.url, TempPathName = t.path, TempFileName = t.name, TypeEnum = (int)ResourceType.A, CreateDate = DateTime.Now });
            }
            da.InsertBulk(css.Select(p => new CssFile { ObjectUrl = p.url, PageUrl = Site, FileCustomType = 7, HttpStatusCode = 200, IsDown = true }).ToList());
            foreach (var p in css)
            {
                var t = Temp(p.text);
                records.Add(new TempFileInfo { Url = p.url, TempPathName = t.path, TempFileName = t.name, TypeEnum = (int)ResourceType.B, CreateDate = DateTime.Now });
            }
            temps.InsertBulk(records);

            var messages = new List<ResponseMessage>();
            // An unlicensed run may keep only part of the pages' names per pass (trial limit); pages
            // that have no name yet are named on the next pass.
            for (var i = 0; i < 20 && (i == 0 || da.GetList<FileItem>().Any(p => string.IsNullOrWhiteSpace(p.FileName))); i++)
            {
                PathNameGenerator.GenerateAllPathNames(m => messages.Add(m));
            }

            var saved = da.GetList<FileItem>().ToDictionary(p => p.ObjectUrl, p => p.FilePath + p.FileName);
            Assert.All(saved.Values, v => Assert.False(string.IsNullOrWhiteSpace(v)));
            Assert.Equal("/index.html", saved[Site]);
            // A page address with a query keeps its values in the name.
            Assert.Equal("/news/list-2.html", saved[Site + "news/list.php?page=2"]);
            Assert.Equal("/docs/about.html", saved[Site + "docs/about.html"]);
            Assert.Equal(saved[Site + "docs/about.html"], saved[Site + "docs/about.html?from=menu"]);
            // Every other page has a file of its own.
            Assert.Equal(3, saved.Values.Distinct().Count());

            var sheets = da.GetList<CssFile>().Select(p => p.FilePath + p.FileName).ToList();
            Assert.Equal(2, sheets.Count);
            Assert.All(sheets, s => Assert.StartsWith("/a/site", s));
            Assert.All(sheets, s => Assert.EndsWith(".css", s));
            Assert.NotEqual(sheets[0], sheets[1]);
        }

        #endregion

        #region link rewriting

        [Fact]
        public void Links_in_a_page_and_its_stylesheet_are_rewritten_to_the_saved_files()
        {
            var html = "<html><head><meta charset=\"utf-8\"><title>Doc</title>"
                       + "<link rel=\"stylesheet\" href=\"../css/site.css?v=2\"></head><body>"
                       + "<a href=\"/about\">About</a> <a href=\"list.php?page=2\">Next</a>"
                       + "<img src=\"//site.test/images/logo.png\"><script src=\"app.js\"></script>"
                       + "</body></html>";
            var t = Temp(html);
            var page = new FileItem { ObjectUrl = Site + "docs/page.php?id=1", PageUrl = Site, TempFilePath = t.path, TempFileName = t.name, FilePath = "/docs/", FileName = "page-1.html", FileCustomType = 1, Depth = 2 };

            var cssText = "body{background:url(../img/bg.png) no-repeat}\n@font-face{font-family:f;src:url('/fonts/a.woff')}";
            var tc = Temp(cssText);
            var css = new CssFile { ObjectUrl = Site + "css/site.css?v=2", TempFilePath = tc.path, TempFileName = tc.name, FilePath = "/static/css/", FileName = "site.css", FileCustomType = 7 };

            var dict = new SavedFileLookup();
            dict.A8ObjectUrl[Site + "about"] = "/about.html";
            dict.A8ObjectUrl[Site + "docs/list.php?page=2"] = "/docs/list-2.html";
            dict.A9ObjectUrl[css.ObjectUrl] = css;
            dict.A10ObjectUrl[Site + "docs/app.js"] = new EmbedElement { ObjectUrl = Site + "docs/app.js", FilePath = "/static/js/", FileName = "app.js" };
            dict.A11ObjectUrl[Site + "images/logo.png"] = new PictureRecord { ObjectUrl = Site + "images/logo.png", FilePath = "/static/picture/", FileName = "logo.png" };
            dict.A12ObjectUrl[Site + "img/bg.png"] = new BackgroundImageItem { ObjectUrl = Site + "img/bg.png", FilePath = "/static/image/", FileName = "bg.png" };
            dict.A13ObjectUrl[Site + "fonts/a.woff"] = new FontRecord { ObjectUrl = Site + "fonts/a.woff", FilePath = "/static/font/", FileName = "a.woff" };

            var links = new[] { "href=\"../about.html\"", "href=\"list-2.html\"", "href=\"../static/css/site.css\"", "src=\"../static/picture/logo.png\"", "src=\"../static/js/app.js\"" };
            // Unlicensed, the parser now and then leaves a page's remaining links as they are (a
            // trial limit), so the page is exported again until each link was rewritten once.
            var savedPage = "";
            for (var i = 0; i < 20 && !links.All(savedPage.Contains); i++)
            {
                HtmlLinkRewriter.RewritePage(dict, page, new LinkMatcher(dict));
                savedPage = Saved("/docs/page-1.html");
            }

            // Unlicensed, the stylesheet parser's switches stay off (SettingsLoader): the sheet is
            // saved as it came.
            StylesheetRewriter.Rewrite(dict, css);
            Assert.Equal(cssText, Saved("/static/css/site.css"));
            // The switches a licensed install turns on (J3-J6): background images, fonts, imports.
            SettingsLoader.C.BgImg = SettingsLoader.C.Font = SettingsLoader.C.Link = true;
            StylesheetRewriter.Rewrite(dict, css);

            Assert.All(links, l => Assert.Contains(l, savedPage));
            Assert.Contains("<title>Doc</title>", savedPage);
            Assert.DoesNotContain("site.test", savedPage);

            var savedCss = Saved("/static/css/site.css");
            Assert.Contains("url(../image/bg.png)", savedCss);
            Assert.Contains("url('../font/a.woff')", savedCss);
            Assert.Contains("no-repeat", savedCss);
        }

        #endregion

        #region translation

        private int _calls;

        [Fact]
        public void A_page_is_translated_through_the_api_and_the_translations_are_remembered()
        {
            var listener = new HttpListener();
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            var url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() => Serve(listener, "id-1", "key-1")) { IsBackground = true }.Start();

            // Mono loads the configuration anew on the first web request: make one first.
            new WebClient().DownloadString(url);
            var old = WebResourceHelper.GetConfigValue("ServerUrl");
            SetConfigValue("ServerUrl", url);
            try
            {
                Assert.Equal(url, WebResourceHelper.GetConfigValue("ServerUrl"));
                var html = "<html><head><title>Hello</title><meta name=\"description\" content=\"Good site\"></head>"
                           + "<body><p>Hello world</p><p>Good morning</p></body></html>";
                var translator = new Translator(new CachedTranslator("id-1", "key-1"), 0);
                var language = new LanguagePair { A = "en", B = "zh" };

                Assert.True(translator.TranslateText(html, out var result, language));
                Assert.Contains("[zh]Hello world", result);
                Assert.Contains("[zh]Good morning", result);
                Assert.Contains("content=\"[zh]Good site\"", result);
                Assert.DoesNotContain(">Hello world<", result);
                var first = _calls;
                Assert.True(first >= 3);

                // The translation memory (TranslationStore) answers the second time: no call reaches the API.
                Assert.True(translator.TranslateText(html, out var again, language));
                Assert.Equal(result, again);
                Assert.Equal(first, _calls);
                Assert.Contains(new TranslationStore<TranslationRecord>().GetList(), p => p.A == "Hello world" && p.B == "[zh]Hello world");
            }
            finally
            {
                SetConfigValue("ServerUrl", old == "" ? null : old);
                listener.Close();
            }
        }

        /// <summary>
        /// Sets the program's setting (App.config appSettings) in the loaded configuration; null
        /// removes the key.
        /// </summary>
        private static void SetConfigValue(string key, string value)
        {
            var cm = Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true);
            // Under Mono the first use of System.Web puts its own configuration system in place,
            // which keeps one collection: use it first.
            HttpUtility.HtmlEncode(key);
            var settings = (System.Collections.Specialized.NameValueCollection)cm.GetProperty("AppSettings").GetValue(null);
            // .NET Framework hands out one cached collection: make it writable and set the value.
            typeof(System.Collections.Specialized.NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
            settings[key] = value;
            if (WebResourceHelper.GetConfigValue(key) == (value ?? ""))
            {
                return;
            }
            // Otherwise Mono builds the collection anew on each read, from the loaded configuration.
            var system = cm.GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var config = system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(system);
            var section = config.GetType().GetProperty("AppSettings").GetValue(config);
            var all = section.GetType().GetProperty("Settings").GetValue(section);
            all.GetType().GetMethod("Remove", new[] { typeof(string) }).Invoke(all, new object[] { key });
            if (value != null)
            {
                all.GetType().GetMethod("Add", new[] { typeof(string), typeof(string) }).Invoke(all, new object[] { key, value });
            }
        }

        /// <summary>
        /// The translation API's protocol: a form with q, from, to, appid, salt and
        /// sign = md5(appid + q + salt + key); the answer carries error_code 52000 and trans_result.
        /// The first call is refused with 52001 (the client asks again).
        /// </summary>
        private void Serve(HttpListener listener, string appId, string key)
        {
            var refused = false;
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try
                {
                    c = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                {
                    body = r.ReadToEnd();
                }
                var form = HttpUtility.ParseQueryString(body);
                var q = form["q"];
                var sign = Encryption.Md5Encrypt(form["appid"] + q + form["salt"] + key);
                string json;
                if (c.Request.Url.AbsolutePath != "/api/trans/vip/translate" || form["appid"] != appId || form["sign"] != sign)
                {
                    json = "{\"error_code\":54001,\"error_msg\":\"Invalid Sign\"}";
                }
                else if (!refused)
                {
                    refused = true;
                    json = "{\"error_code\":52001,\"error_msg\":\"TIMEOUT\"}";
                }
                else
                {
                    Interlocked.Increment(ref _calls);
                    json = "{\"error_code\":52000,\"from\":\"" + form["from"] + "\",\"to\":\"" + form["to"] + "\",\"trans_result\":[{\"src\":"
                           + Newtonsoft.Json.JsonConvert.ToString(q) + ",\"dst\":" + Newtonsoft.Json.JsonConvert.ToString("[" + form["to"] + "]" + q) + "}]}";
                }
                var bytes = Encoding.UTF8.GetBytes(json);
                c.Response.ContentType = "application/json; charset=utf-8";
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        }

        #endregion
    }
}
