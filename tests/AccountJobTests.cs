using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Tool.Common;
using Tool.Handler;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 输入注册码：授权服务器（测试在 127.0.0.1 上开的 HttpListener）不认可注册码时，
    /// 窗口显示注册失败，本机仍未授权。
    /// </summary>
    public class AccountJobTests
    {
        [Fact]
        public void RegistrationRefusedByTheServerLeavesTheInstallUnlicensed()
        {
            // Port 0 lets the system choose a free port; the socket is closed again so
            // HttpListener can take that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            var url = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var requests = new List<KeyValuePair<string, string>>();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    try
                    {
                        c = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        // Closing the listener in finally makes GetContext throw, which ends this
                        // thread.
                        return;
                    }
                    using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                    {
                        // Locked because the test thread reads this list while this thread adds to
                        // it.
                        lock (requests) requests.Add(new KeyValuePair<string, string>(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath, r.ReadToEnd()));
                    }
                    // 授权服务器的替身总是拒绝
                    var bytes = Encoding.UTF8.GetBytes("{\"Code\":1,\"Message\":\"refused\"}");
                    c.Response.KeepAlive = false;
                    c.Response.ContentType = "application/json";
                    c.Response.ContentLength64 = bytes.Length;
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();

            // 服务器地址（程序设置 ServerUrl）在第一次用到时读定，这里换成本测试的地址，最后放回
            var lazy = typeof(ApiEndpoints).GetField("LazyBase", BindingFlags.NonPublic | BindingFlags.Static);
            var old = lazy.GetValue(null);
            // The base address is read through this Lazy, so replacing the whole Lazy points it at
            // the listener even if the old one was already evaluated.
            lazy.SetValue(null, new Lazy<string>(() => url));
            var licence = new[] { AppSettings.DataFolder + FileNames.A1(), AppSettings.DataFolder + FileNames.A2() };
            try
            {
                // Both checks must hold before the click, or the same checks afterwards would
                // prove nothing.
                Assert.False(AppGlobals.A19);
                Assert.All(licence, f => Assert.False(File.Exists(f)));
                const string code = "ABCDEFGH12345678XYZ";
                using (var rsw = new Rsw())
                {
                    rsw.Show();
                    rsw.E.Text = code;
                    rsw.F.PerformClick();
                    var sw = Stopwatch.StartNew();
                    // Pump messages until F is enabled again so the form's handlers can run; give
                    // up after 30 seconds and let the text check fail.
                    while (!rsw.F.Enabled && sw.Elapsed < TimeSpan.FromSeconds(30))
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.Equal("注册失败：注册码无效，或授权服务器没有通过验证。", rsw.H.Text);
                }

                // 机器码、注册码和版本发给了授权服务器的验证地址，被拒绝后没有再取授权文件
                lock (requests)
                {
                    // Exactly one request: a second one would mean the licence was fetched despite
                    // the refusal.
                    var single = Assert.Single(requests);
                    Assert.Equal("POST /api/verify", single.Key);
                    // The body is JSON whose S field holds base64 of another JSON object with
                    // fields A, B and C.
                    var sent = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)JObject.Parse(single.Value)["S"])));
                    Assert.Equal(FilePaths.Dei, (string)sent["A"]);
                    Assert.Equal(code, (string)sent["B"]);
                    Assert.Equal(AppSettings.E2, (string)sent["C"]);
                }
                Assert.False(AppGlobals.A19);
                Assert.All(licence, f => Assert.False(File.Exists(f)));
            }
            finally
            {
                // Put the old Lazy back so later tests use the configured address again.
                lazy.SetValue(null, old);
                listener.Close();
            }
        }
    }
}
