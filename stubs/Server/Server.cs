// Stand-in for the program's outside servers (not to be had here): one HttpListener on 127.0.0.1 answering the paths under the program's ServerUrl setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace StandInServer
{
    internal static class Program
    {
        private static int Port = 18080;
        private static string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
        private static string AppId = "local";
        private static string Key = "local-key";
        private static string Newest = "1.0.0.0";

        private static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        private static readonly object LogLock = new object();
        private static readonly Encoding NoBom = new UTF8Encoding(false);

        /// <summary>
        /// mono Server.exe [--port 18080] [--log (exe folder)/log] [--appid local] [--key local-key] [--newest 1.0.0.0]
        /// </summary>
        private static int Main(string[] args)
        {
            for (var i = 0; i < args.Length; i += 2)
            {
                var v = i + 1 < args.Length ? args[i + 1] : null;
                switch (v == null ? "" : args[i])
                {
                    case "--port": Port = int.Parse(v); break;
                    case "--log": LogDir = v; break;
                    case "--appid": AppId = v; break;
                    case "--key": Key = v; break;
                    case "--newest": Newest = v; break;
                    default:
                        Console.Error.WriteLine("usage: mono Server.exe [--port N] [--log DIR] [--appid ID] [--key KEY] [--newest VERSION]");
                        return 2;
                }
            }
            Directory.CreateDirectory(LogDir);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            listener.Start();
            Console.WriteLine($"listening on http://127.0.0.1:{Port}/, log folder {Path.GetFullPath(LogDir)}, appid {AppId}, newest {Newest}");
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private static void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            int status;
            try
            {
                using (var ms = new MemoryStream())
                {
                    req.InputStream.CopyTo(ms);
                    status = Route(ctx, req.HttpMethod + " " + req.Url.AbsolutePath, ms.ToArray());
                }
            }
            catch (Exception e)
            {
                status = Reply(ctx, 500, "text/plain", e.Message);
            }
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {req.HttpMethod} {req.RawUrl} -> {status}");
        }

        private static int Route(HttpListenerContext ctx, string route, byte[] body)
        {
            switch (route)
            {
                case "POST /api/verify": return Refuse(ctx);
                case "POST /api/license": return Reply(ctx, 403, "text/plain", "refused");
                case "POST /api/upload": return Refuse(ctx);
                case "POST /api/sync": return Sync(ctx);
                case "POST /api/event": return Event(ctx, body);
                case "POST /api/log": return Log(ctx, body);
                case "GET /api/upgrade": return Upgrade(ctx);
                case "POST /api/trans/vip/translate": return Translate(ctx, body);
                case "GET /s": return Search(ctx);
                case "GET /link": return Link(ctx);
                case "GET /":
                case "GET /buy.html": return Product(ctx);
                default: return Reply(ctx, 404, "text/plain", "not found");
            }
        }

        // Licence activation (SiteVerifier: api/verify, api/license) and key upload (ServerResultLoader: api/upload): always refused.
        private static int Refuse(HttpListenerContext ctx)
        {
            return Reply(ctx, 200, "application/json", Json.Serialize(new { Code = 1, Message = "refused" }));
        }

        // Client sync (ClientSyncService, Jar: api/sync): the install is unlicensed (B false); A is the server's current ticks, E no session.
        private static int Sync(HttpListenerContext ctx)
        {
            var s = Json.Serialize(new { A = DateTime.Now.Ticks, B = false, D = false, E = 0L, F = "" });
            var data = Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
            return Reply(ctx, 200, "application/json", Json.Serialize(new { Code = 0, Data = new { S = data } }));
        }

        // Event reports (ClientSyncService.ReportEventAsync: api/event, {"S": base64 JSON}): one line each in events.log.
        private static int Event(HttpListenerContext ctx, byte[] body)
        {
            var m = Json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body));
            var s = m != null && m.TryGetValue("S", out var o) ? o as string : null;
            if (string.IsNullOrWhiteSpace(s))
                return Reply(ctx, 400, "text/plain", "no S");
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(s));
            lock (LogLock)
                File.AppendAllText(Path.Combine(LogDir, "events.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {text}\n", NoBom);
            return Reply(ctx, 200, "application/json", Json.Serialize(new { Code = 0 }));
        }

        // Log uploads (UrlProcessor.SendLog, ByteSendClient: api/log?s=base64 record, multipart gzip file): one file each, log-*.txt.
        private static int Log(HttpListenerContext ctx, byte[] body)
        {
            var s = ctx.Request.QueryString["s"];
            var parts = Parts(body, ctx.Request.ContentType);
            if (string.IsNullOrWhiteSpace(s) || parts.Count == 0)
                return Reply(ctx, 400, "text/plain", "no s or no file");
            var sb = new StringBuilder();
            sb.Append("record: ").Append(Encoding.UTF8.GetString(Convert.FromBase64String(s))).Append('\n');
            foreach (var p in parts)
            {
                var data = p.Value;
                if (data.Length > 1 && data[0] == 0x1f && data[1] == 0x8b)
                    using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                    using (var ms = new MemoryStream())
                    {
                        gz.CopyTo(ms);
                        data = ms.ToArray();
                    }
                sb.Append("\nfile ").Append(p.Key).Append(":\n").Append(Encoding.UTF8.GetString(data)).Append('\n');
            }
            lock (LogLock)
                File.WriteAllText(Path.Combine(LogDir, $"log-{DateTime.Now:yyyyMMdd-HHmmss-fff}.txt"), sb.ToString(), NoBom);
            return Reply(ctx, 200, "application/json", Json.Serialize(new { Code = 0 }));
        }

        /// <summary>
        /// The parts of a multipart/form-data body: the field name and its bytes.
        /// </summary>
        private static List<KeyValuePair<string, byte[]>> Parts(byte[] body, string contentType)
        {
            var list = new List<KeyValuePair<string, byte[]>>();
            var b = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (!b.Success)
                return list;
            var sep = Encoding.ASCII.GetBytes("--" + b.Groups[1].Value);
            var crlf2 = Encoding.ASCII.GetBytes("\r\n\r\n");
            var i = IndexOf(body, sep, 0);
            while (i >= 0)
            {
                var start = i + sep.Length;
                var next = IndexOf(body, sep, start);
                if (next < 0)
                    break;
                var headEnd = IndexOf(body, crlf2, start);
                if (headEnd > 0 && headEnd < next)
                {
                    var head = Encoding.UTF8.GetString(body, start, headEnd - start);
                    var name = Regex.Match(head, "name=\"([^\"]*)\"").Groups[1].Value;
                    var from = headEnd + crlf2.Length;
                    list.Add(new KeyValuePair<string, byte[]>(name, body.Skip(from).Take(Math.Max(0, next - 2 - from)).ToArray()));
                }
                i = next;
            }
            return list;
        }

        private static int IndexOf(byte[] a, byte[] b, int from)
        {
            for (var i = from; i <= a.Length - b.Length; i++)
            {
                var j = 0;
                while (j < b.Length && a[i + j] == b[j])
                    j++;
                if (j == b.Length)
                    return i;
            }
            return -1;
        }

        // Upgrade check (UpgradeForm: GET api/upgrade?v=current version): the newest version from --newest, as plain text.
        private static int Upgrade(HttpListenerContext ctx)
        {
            return Reply(ctx, 200, "text/plain", Newest);
        }

        // Translation API (CachedTranslator: api/trans/vip/translate, form q/from/to/appid/salt/sign, sign = md5(appid+q+salt+key)): each line marked "[to] ".
        private static int Translate(HttpListenerContext ctx, byte[] body)
        {
            var f = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
            string q = f["q"], from = f["from"], to = f["to"], appid = f["appid"], salt = f["salt"], sign = f["sign"];
            if (new[] { q, from, to, appid, salt, sign }.Any(string.IsNullOrEmpty))
                return TranslateError(ctx, 54000, "PARAM_FROM_TO_OR_Q_EMPTY");
            if (appid != AppId)
                return TranslateError(ctx, 52003, "UNAUTHORIZED USER");
            string md5;
            using (var h = MD5.Create())
                md5 = string.Concat(h.ComputeHash(Encoding.UTF8.GetBytes(AppId + q + salt + Key)).Select(x => x.ToString("x2")));
            if (!md5.Equals(sign, StringComparison.OrdinalIgnoreCase))
                return TranslateError(ctx, 54001, "Invalid Sign");
            // Each line comes back tagged with the target language instead of translated, as a
            // real translation service would do; each line of q gives one src/dst pair.
            var results = q.Split('\n').Select(line => new { src = line, dst = $"[{to}] {line}" }).ToList();
            return Reply(ctx, 200, "application/json", Json.Serialize(new { from, to, trans_result = results }));
        }

        private static int TranslateError(HttpListenerContext ctx, int code, string msg)
        {
            return Reply(ctx, 200, "application/json", Json.Serialize(new { error_code = code, error_msg = msg }));
        }

        // Search engine result pages (PageSearcher: s?wd=site:HOST&pn=offset&rn=size, link?url=): the pages linked from HOST's home page.
        private static int Search(HttpListenerContext ctx)
        {
            var qs = ctx.Request.QueryString;
            var host = Regex.Match(qs["wd"] ?? "", @"site:(\S+)").Groups[1].Value;
            int.TryParse(qs["pn"], out var pn);
            if (!int.TryParse(qs["rn"], out var rn) || rn <= 0)
                rn = 10;
            // Results are the home page's own links, fetched live, where a real search engine
            // answers from its index.
            var links = host.Length == 0 ? new List<KeyValuePair<string, string>>() : HomeLinks(host);
            var self = "http://" + ctx.Request.Url.Authority;
            var sb = new StringBuilder();
            sb.Append($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>site:{Enc(host)} 的搜索结果</title></head><body>\n<div id=\"content_left\">\n");
            foreach (var l in links.Skip(pn).Take(rn))
            {
                sb.Append($"<div class=\"result c-container\"><h3 class=\"t\"><a href=\"{self}/link?url={Uri.EscapeDataString(l.Key)}\">{Enc(l.Value)}</a></h3><div class=\"c-abstract\">{Enc(l.Key)}</div></div>\n");
            }
            sb.Append("</div>\n<div id=\"page\"><div class=\"page-inner\">");
            var pages = (links.Count + rn - 1) / rn;
            for (var p = 1; p <= pages; p++)
            {
                if ((p - 1) * rn == pn)
                    sb.Append($"<strong>{p}</strong>");
                else
                    sb.Append($"<a href=\"/s?wd=site%3A{Uri.EscapeDataString(host)}&amp;pn={(p - 1) * rn}&amp;rn={rn}&amp;ie=utf-8\">{p}</a>");
            }
            sb.Append("</div></div>\n</body></html>\n");
            return Reply(ctx, 200, "text/html; charset=utf-8", sb.ToString());
        }

        /// <summary>
        /// The links (address, text) of http://host/ that stay on host, in page order, without fragments and repeats;
        /// none when the page can't be fetched.
        /// </summary>
        private static List<KeyValuePair<string, string>> HomeLinks(string host)
        {
            var list = new List<KeyValuePair<string, string>>();
            Uri home;
            string html;
            try
            {
                var r = (HttpWebRequest)WebRequest.Create("http://" + host + "/");
                r.Timeout = 10000;
                using (var res = (HttpWebResponse)r.GetResponse())
                using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    home = res.ResponseUri;
                    html = sr.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"home page of {host}: {e.Message}");
                return list;
            }
            var ms = Regex.Matches(html, "<a\\b[^>]*?\\bhref\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (Match m in ms)
            {
                var href = WebUtility.HtmlDecode(m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value).Trim();
                if (!Uri.TryCreate(home, href, out var u) || (u.Scheme != "http" && u.Scheme != "https") ||
                    !u.Authority.Equals(home.Authority, StringComparison.OrdinalIgnoreCase))
                    continue;
                var url = u.AbsoluteUri.Split('#')[0];
                if (list.Any(p => p.Key == url))
                    continue;
                var text = WebUtility.HtmlDecode(Regex.Replace(m.Groups[4].Value, "<[^>]*>", "")).Trim();
                list.Add(new KeyValuePair<string, string>(url, text.Length == 0 ? url : text));
            }
            return list;
        }

        private static int Link(HttpListenerContext ctx)
        {
            var url = ctx.Request.QueryString["url"];
            if (!Uri.TryCreate(url ?? "", UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https"))
                return Reply(ctx, 404, "text/plain", "not found");
            ctx.Response.RedirectLocation = u.AbsoluteUri;
            return Reply(ctx, 302, "text/html; charset=utf-8", $"<html><body><a href=\"{Enc(u.AbsoluteUri)}\">{Enc(u.AbsoluteUri)}</a></body></html>");
        }

        // Product pages (官网 and 购买: ServerUrl and ServerUrl + buy.html, with ?v=version): a plain page.
        private static int Product(HttpListenerContext ctx)
        {
            var name = ctx.Request.Url.AbsolutePath == "/" ? "官网" : "购买";
            var v = ctx.Request.QueryString["v"] ?? "";
            return Reply(ctx, 200, "text/html; charset=utf-8",
                $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{name}</title></head><body><h1>{name}</h1><p>本机的替代页面（版本 {Enc(v)}）。</p></body></html>\n");
        }

        private static string Enc(string s) => WebUtility.HtmlEncode(s);

        private static int Reply(HttpListenerContext ctx, int status, string type, string text)
        {
            var bt = Encoding.UTF8.GetBytes(text);
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type.Contains("charset") ? type : type + "; charset=utf-8";
                ctx.Response.ContentLength64 = bt.Length;
                ctx.Response.OutputStream.Write(bt, 0, bt.Length);
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("reply: " + e.Message);
            }
            return status;
        }
    }
}
