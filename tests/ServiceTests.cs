using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Tool.Common;
using Tool.Models;
using Tool.Service;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// Tool.Service against a local HttpListener on 127.0.0.1 (a free port per test class):
    /// HttpDownloader fetching pages and files, FailoverHttpClient moving to the next server.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0xFF, 0x10, 0x80 };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _base;

        public ServiceTests()
        {
            // Each test instance binds its own free port, picked as in FreePort.
            _base = "http://127.0.0.1:" + FreePort() + "/";
            _listener.Prefixes.Add(_base);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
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
                HttpListenerContext c;
                try
                {
                    c = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // Both charset cases send gb2312 bytes, so decoding them as UTF-8 would garble the
                // Chinese text.
                var gb = Encoding.GetEncoding("gb2312");
                byte[] body;
                switch (c.Request.Url.AbsolutePath)
                {
                    case "/gb.html":
                        // charset only in the header
                        c.Response.ContentType = "text/html; charset=gb2312";
                        body = gb.GetBytes("<html><head><title>中文页面</title></head><body>你好，世界</body></html>");
                        break;
                    case "/meta.html":
                        // charset only in the page's meta tag
                        c.Response.ContentType = "text/html";
                        body = gb.GetBytes("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\"><title>标题</title></head><body>简体中文</body></html>");
                        break;
                    case "/a.png":
                        c.Response.ContentType = "image/png";
                        body = Png;
                        break;
                    case "/api":
                        c.Response.ContentType = "application/json";
                        body = Encoding.UTF8.GetBytes("{\"Code\":0}");
                        break;
                    default:
                        c.Response.StatusCode = 404;
                        c.Response.ContentType = "text/html";
                        body = Encoding.UTF8.GetBytes("<html><body>not found</body></html>");
                        break;
                }
                // The length has to be set before the first write, because headers go out with the
                // body.
                c.Response.ContentLength64 = body.Length;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }

        [Fact]
        public void Page_is_decoded_with_its_charset_from_header_or_meta()
        {
            var messages = new List<ResponseMessage>();
            // As the progress window does: each message goes to the slot allocator, which frees
            // the slot when the fetch ends.
            var res = HttpDownloader.FetchPage(_base + "gb.html", m => { messages.Add(m); IdSlotAllocator.SetVal(m.Progress); });
            Assert.Equal(HttpStatusCode.OK, res.StatusCode);
            Assert.Contains("你好，世界", res.Content);
            Assert.Contains("<title>中文页面</title>", res.Content);
            // Content and RawBytes hold the same text afterwards, as UTF-8.
            Assert.Equal(res.Content, Encoding.UTF8.GetString(res.RawBytes));
            // The fetch took a progress slot and freed it at the end.
            Assert.Equal(1, messages[0].Progress.State);
            Assert.Equal(0, messages[messages.Count - 1].Progress.State);
            Assert.DoesNotContain(messages[0].Progress.Slot, IdSlotAllocator.UsedSlots);

            var meta = HttpDownloader.FetchPage(_base + "meta.html", null);
            Assert.Contains("简体中文", meta.Content);
        }

        [Fact]
        public void Binary_file_comes_back_byte_for_byte_and_is_counted()
        {
            var before = TrafficMonitor.Total;
            var item = new FileItem { ObjectUrl = _base + "a.png", PageUrl = _base + "gb.html" };
            var res = HttpDownloader.FetchModelRaw(item, 0, null, -1);
            Assert.Equal(HttpStatusCode.OK, res.StatusCode);
            Assert.Equal(Png, res.RawBytes);
            // At least the body length is counted. More is allowed.
            Assert.True(TrafficMonitor.Total - before >= Png.Length);

            var ok = HttpDownloader.FetchModelOrFail(item, 0, null, -1);
            Assert.Equal(Png, ok.RawBytes);
        }

        [Fact]
        public void Missing_page_or_file_is_a_failure()
        {
            var page = HttpDownloader.FetchPage(_base + "missing.html", null);
            Assert.False(page.IsSuccessful);
            Assert.Equal(HttpStatusCode.NotFound, page.StatusCode);

            // A file that is still missing after the retry gives no bytes.
            var file = HttpDownloader.FetchModelOrFail(new FileItem { ObjectUrl = _base + "missing.png" }, 0, null, -1);
            Assert.False(file.IsSuccessful);
            Assert.Null(file.RawBytes);

            // Not an http address: nothing is fetched.
            Assert.Equal(HttpStatusCode.NotFound, HttpDownloader.FetchPage("ftp://127.0.0.1/x", null).StatusCode);
        }

        [Fact]
        public void Proxy_test_goes_through_the_proxy_the_user_gives()
        {
            // A minimal proxy: it answers the one request it gets and keeps the request line.
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            var port = ((IPEndPoint)proxy.LocalEndpoint).Port;
            string requestLine = null;
            new Thread(() =>
            {
                using (var c = proxy.AcceptTcpClient())
                using (var s = c.GetStream())
                {
                    var r = new StreamReader(s, Encoding.ASCII);
                    requestLine = r.ReadLine();
                    // All request headers are read up to the blank line before the answer is sent.
                    while (!string.IsNullOrEmpty(r.ReadLine())) { }
                    var body = "<html><body>via proxy</body></html>";
                    var b = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    s.Write(b, 0, b.Length);
                }
            }) { IsBackground = true }.Start();
            try
            {
                // A .invalid name never resolves, so a true result means the request went through
                // the proxy.
                Assert.True(HttpDownloader.TestProxy(new List<string> { "http://site.invalid/" }, "127.0.0.1", port, "", ""));
                // The absolute URL in the request line is the form a client sends to an HTTP
                // proxy.
                Assert.Equal("GET http://site.invalid/ HTTP/1.1", requestLine);
                // A blank host gives false.
                Assert.False(HttpDownloader.TestProxy(new List<string> { "http://site.invalid/" }, " ", port, "", ""));
            }
            finally
            {
                proxy.Stop();
            }
        }

        [Fact]
        public void Failover_client_tries_the_next_server_when_one_refuses()
        {
            // The port is freed right after it is picked, so connecting to it is refused.
            var refused = "http://127.0.0.1:" + FreePort() + "/api";
            // The order is refused, then 404, then the working address. Both failures are passed
            // over.
            var client = new FailoverHttpClient(new List<string> { refused, _base + "missing", _base + "api" });
            Assert.Equal("{\"Code\":0}", client.PostForContent(new { S = "x" }));
            Assert.Equal(Encoding.UTF8.GetBytes("{\"Code\":0}"), client.PostForBytes(new { S = "x" }));

            // When every server fails, the result is null.
            Assert.Null(new FailoverHttpClient(new List<string> { refused }).PostForContent(new { S = "x" }));
        }
    }
}
