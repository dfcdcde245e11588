using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 导出百度收录网址：IndexedUrlExportPanel 查询 site:域名 的结果页（由测试在 127.0.0.1 上回答），
    /// 把结果链接解析成网站的真实地址并导出。
    /// </summary>
    public class IndexedUrlTests
    {
        [Fact]
        public void ResultLinksAreResolvedToTheSitesPagesAndExported()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped right away so
            // HttpListener can bind that port instead.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            var server = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(server);
            listener.Start();
            // 三个结果页：第 1 页 a、b，第 2 页 c，第 3 页 d；结果链接经 link?url= 跳转到网站的页面
            var pages = new[] { new[] { "a.html", "b.html" }, new[] { "c.html" }, new[] { "d.html" } };
            var searches = new List<string>();
            new Thread(() =>
            {
                // Serves the fake search engine until the finally block closes the listener.
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    // GetContext throws once the listener is closed, and that ends the thread.
                    try { c = listener.GetContext(); } catch (Exception) { return; }
                    var q = c.Request.QueryString;
                    if (c.Request.Url.AbsolutePath == "/s")
                    {
                        // Every search request is recorded with its wd value so the test can count
                        // the searches.
                        lock (searches) searches.Add(q["wd"]);
                        // The page index is pn / rn. For example, with rn = 10, pn = 10 gives page
                        // 1 (c.html). Any index past the third page gives an empty result list.
                        var page = int.Parse(q["pn"]) / int.Parse(q["rn"]);
                        var items = string.Concat((page < pages.Length ? pages[page] : new string[0])
                            .Select(p => "<div class=\"c-container\"><h3><a href=\"" + server + "link?url=" + p + "\">" + p + "</a></h3></div>"));
                        // The pager always links all three pages, whatever page count the panel
                        // asks for. Each link carries its own pn, so page 3 has an address of its
                        // own.
                        var pager = string.Concat(pages.Select((p, i) => "<a href=\"/s?wd=" + HttpUtility.UrlEncode(q["wd"]) + "&pn=" + i * int.Parse(q["rn"]) + "&rn=" + q["rn"] + "\">" + (i + 1) + "</a>"));
                        var body = Encoding.UTF8.GetBytes("<html><head><title>results</title></head><body><div id=\"content_left\">" + items
                            + "</div><div id=\"page\"><div class=\"page-inner\">" + pager + "</div></div></body></html>");
                        c.Response.ContentType = "text/html; charset=utf-8";
                        c.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else if (c.Request.Url.AbsolutePath == "/link")
                    {
                        c.Response.StatusCode = 302;
                        // The result link only redirects. The exported addresses must therefore be
                        // the site/ targets, never the link?url= addresses.
                        c.Response.RedirectLocation = server + "site/" + q["url"];
                    }
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();

            var d5 = AppSettings.DataFolder;
            var a19 = AppGlobals.A19;
            var temp = SharedState.TempSaveDir;
            // The private lazy base address is saved here so the finally block can put back the
            // same object.
            var field = typeof(ApiEndpoints).GetField("LazyBase", BindingFlags.Static | BindingFlags.NonPublic);
            var lazy = field.GetValue(null);
            // Mono 在第一次网络请求时重新载入配置：先请求一次，再设程序的服务器地址
            new WebClient().DownloadString(server + "site/");
            var old = WebResourceHelper.GetConfigValue("ServerUrl");
            // The server address is set in both the config and the lazy field, so either lookup
            // finds the local server.
            SetConfigValue("ServerUrl", server);
            field.SetValue(null, new Lazy<string>(() => server));
            var dir = Path.Combine(Path.GetTempPath(), "IndexedUrlTests_" + Guid.NewGuid().ToString("N"));
            // The trailing separator matters because paths below are built by plain concatenation.
            AppSettings.DataFolder = dir + Path.DirectorySeparatorChar;
            try
            {
                using (var f = new Form())
                {
                    var bqi = new IndexedUrlExportPanel();
                    f.Controls.Add(bqi);
                    f.Show();
                    bqi.txtDomain.Text = "127.0.0.1";
                    bqi.tbxPi.Text = "2";
                    bqi.tbnSearch.PerformClick();
                    var file = AppSettings.DataFolder + "Website/收录_127.0.0.1.txt";
                    var sw = Stopwatch.StartNew();
                    // Waits until the button is enabled again and the export file exists, for at
                    // most 60 seconds. DoEvents lets the panel's UI-thread callbacks run
                    // meanwhile.
                    while ((!bqi.tbnSearch.Enabled || !File.Exists(file)) && sw.Elapsed < TimeSpan.FromSeconds(60))
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }

                    // With a page count of 2, exactly two searches run, pages 1 and 2, both for
                    // site:127.0.0.1.
                    Assert.Equal(new[] { "site:127.0.0.1", "site:127.0.0.1" }, searches);
                    // d.html is absent because page 3 was not requested.
                    Assert.Equal(new[] { "a.html", "b.html", "c.html" }.Select(p => server + "site/" + p), File.ReadAllLines(file));
                    // 有结果的页面缓存在 Cache/Qi_域名/页号.html
                    Assert.True(File.Exists(AppSettings.DataFolder + "Cache/Qi_127.0.0.1/1.html") && File.Exists(AppSettings.DataFolder + "Cache/Qi_127.0.0.1/2.html"));

                    // 再查 3 页（已授权才加载第 2 页以后的页），第 1 页不在缓存：第 2 页取缓存，
                    // 第 3 页按它自己的地址加载，而不是第 2 页的地址
                    File.Delete(AppSettings.DataFolder + "Cache/Qi_127.0.0.1/1.html");
                    AppGlobals.A19 = true;
                    bqi.tbxPi.Text = "3";
                    bqi.tbnSearch.PerformClick();
                    sw.Restart();
                    // The file already exists, so only the button is waited for here.
                    while (!bqi.tbnSearch.Enabled && sw.Elapsed < TimeSpan.FromSeconds(60))
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }

                    // Page 3 is fetched from its own pn address, so its cached copy holds d.html.
                    Assert.Contains("d.html", File.ReadAllText(AppSettings.DataFolder + "Cache/Qi_127.0.0.1/3.html"));
                    // a, b and c appear only once, so the second run leaves no duplicate of the
                    // first run's lines.
                    Assert.Equal(new[] { "a.html", "b.html", "c.html", "d.html" }.Select(p => server + "site/" + p), File.ReadAllLines(file));
                }
            }
            finally
            {
                // Closing the listener first stops the serving thread before the settings are put
                // back.
                listener.Close();
                field.SetValue(null, lazy);
                // An empty old value maps to null, so the key is removed rather than set to empty.
                SetConfigValue("ServerUrl", old == "" ? null : old);
                AppSettings.DataFolder = d5;
                AppGlobals.A19 = a19;
                SharedState.TempSaveDir = temp;
                // A directory that is still in use is left behind instead of failing the test.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// 在已载入的配置中设程序的设置（App.config appSettings）；null 为删除（与 ExportTests 相同）。
        /// </summary>
        private static void SetConfigValue(string key, string value)
        {
            // The type is loaded by name with throwOnError true, so a missing assembly fails at
            // once.
            var cm = Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true);
            HttpUtility.HtmlEncode(key);
            var settings = (System.Collections.Specialized.NameValueCollection)cm.GetProperty("AppSettings").GetValue(null);
            // AppSettings is read-only. Clearing IsReadOnly through reflection lets the indexer
            // set the key.
            typeof(System.Collections.Specialized.NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
            settings[key] = value;
            // If the program's own lookup already sees the value, nothing more is needed.
            // Otherwise the value is also written into the loaded Configuration's appSettings
            // section.
            if (WebResourceHelper.GetConfigValue(key) == (value ?? ""))
            {
                return;
            }
            var system = cm.GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var config = system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(system);
            var section = config.GetType().GetProperty("AppSettings").GetValue(config);
            var all = section.GetType().GetProperty("Settings").GetValue(section);
            // The key is removed first so the following Add leaves exactly one value. With null,
            // the key stays removed.
            all.GetType().GetMethod("Remove", new[] { typeof(string) }).Invoke(all, new object[] { key });
            if (value != null)
            {
                all.GetType().GetMethod("Add", new[] { typeof(string), typeof(string) }).Invoke(all, new object[] { key, value });
            }
        }
    }
}
