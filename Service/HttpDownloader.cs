/*
 * Fetches pages, stylesheets, scripts and other resources over HTTP for download items, reporting
 * progress per request and converting text bodies to UTF-8. Each fetch builds an HttpParam from
 * the shared AppState request settings and the AppSettings timeout, applies a per-kind proxy
 * through ApplyProxy, then issues a GET. A failed attempt triggers the single recursive retry, and
 * the final body length is added to TrafficMonitor through AddTraffic. The fetches differ in what
 * they accept and rewrite: FetchPageCore follows 301/302 and re-encodes HTML, FetchModelContent
 * keeps only CSS, FetchModelRaw re-encodes only JS, and FetchModelOrFail retries any non-200.
 * TestProxy stands apart and probes URLs through a given proxy.
 */
using DalsaVel;
using DalsaVel.CssSheet;
using DalsaVel.HtmlSheet;
using DwrUtility;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Tool.Common;
using Tool.Models;

namespace Tool.Service
{
    /// <summary>
    /// Static fetch helpers. Each fetch retries once through recursion as times goes from 0 to 1.
    /// npi carries the progress slot into the retry, and -1 means a new one is taken from
    /// IdSlotAllocator.
    /// </summary>
    internal class HttpDownloader
    {
        /// <summary>
        /// Shared sentinel returned for non-http URLs, swallowed exceptions and non-CSS content; it
        /// has only a 404 status set and no body.
        /// </summary>
        private static readonly RestResponse NotFound = new RestResponse
        {
            StatusCode = HttpStatusCode.NotFound
        };

        /// <summary>
        /// 获取请求响应
        /// <para>下载 *.htm4.x、*.html5.0</para>
        /// <para>*.js、*.css、a crse</para>
        /// <para>media</para>
        /// </summary>
        /// <param name="times">重试次数</param>
        /// <param name="npi">传入的进度id</param>
        internal static IRestResponse FetchPage(string url, string ua, string cookie, Action<ProgressInfo> report, int times = 0, int npi = -1)
        {
            var pi = npi > -1 ? npi : IdSlotAllocator.Get();
            report.ReportProgress(pi, url);

            // Content is decoded with Encodings.Utf8. Progress goes both to the report callback and
            // to TrafficMeter.
            var param = new HttpParam(new RequestHeader(RequestHeaders.B), cookie, url) { UserAgent = ua, ByteEncoding = Encodings.Utf8, Progress = (v, t) => { report.ReportProgress(pi, url, v, t); TrafficMeter.AddBytes(v, t); } };
            if (AppSettings.TimeoutSeconds > 0)
            {
                // TimeoutSeconds is multiplied by 10000 here, so TimeoutSeconds = 3 gives 30000.
                param.DownloadTimeout = AppSettings.TimeoutSeconds * 10000;
            }
            ApplyProxy(param, ProxyKind.F1);

            var httpRequest = new HttpRequest(param);
            // This overload has no try/catch, so an exception from GetHttpRequest reaches the
            // caller instead of becoming NotFound as in the other fetches.
            var response = httpRequest.GetHttpRequest(url);
            // Once GetHttpRequest returns, the slot is reported again with only its id, whatever
            // the outcome.
            report.ReportProgress(pi);
            if (!IsTimedOut(response))
            {
                AddTraffic(response);
                return response;
            }

            // Only a timeout triggers the retry, and the retry keeps the same slot pi. After a
            // second timeout the result is null rather than a 504 response, unlike the other
            // fetches.
            if (times < 1)
            {
                return FetchPage(url, ua, cookie, report, times + 1, pi);
            }
            Logger.Log(LogSettings.TimeoutRetryFailed + "1: " + url);
            return null;
        }

        /// <summary>
        /// 获取请求响应
        /// <para>下载 *.htm4.x、*.html5.0</para>
        /// <para>*.js、*.css、a crse</para>
        /// <para>media</para>
        /// </summary>
        internal static IRestResponse FetchPage(string url, Action<ProgressInfo> report)
        {
            // The page's own URL serves as the first referer. Cookies and user agent come from
            // AppState.RequestModel rather than from parameters.
            return FetchPageCore(url, 0, url, report, -1);
        }

        private static IRestResponse FetchPageCore(string url, int times, string referer, Action<ProgressInfo> report, int npi)
        {
            // Non-http URLs are rejected before a slot is taken, so nothing is reported for them.
            if (!url.IsHttpUrl())
            {
                return NotFound;
            }
            var pi = npi > -1 ? npi : IdSlotAllocator.Get();
            report.ReportProgress(pi, url);

            var param = new HttpParam(new RequestHeader(RequestHeaders.B), AppState.RequestModel.Cookies, url)
            {
                UserAgent = AppState.RequestModel.UserAgent,
                Referer = referer ?? url,
                Accept = HeaderDefaults.HtmlAccept,
                Progress = (v, t) => { report.ReportProgress(pi, url, v, t); TrafficMeter.AddBytes(v, t); }
            };
            if (AppSettings.TimeoutSeconds > 0)
            {
                // Here the multiplier is 1000, so TimeoutSeconds = 3 gives 3000.
                param.DownloadTimeout = AppSettings.TimeoutSeconds * 1000;
            }

            ApplyProxy(param, ProxyKind.F1);

            var httpRequest = new HttpRequest(param);
            try
            {
                var response = httpRequest.GetHttpRequest(url);
                report.ReportProgress(pi);
                // A 301 or 302 whose ResponseUri differs from the requested url is followed by
                // recursion, using the same slot and the current referer. The redirected response
                // replaces this one only if it is a successful 200; otherwise the 3xx response
                // continues below.
                if (response.ResponseUri != null)
                {
                    var httpStatusCode = (int)response.StatusCode;
                    if (httpStatusCode == 301 || httpStatusCode == 302)
                    {
                        var newUrl = response.ResponseUri.ToString();
                        if (!url.IsEquals(newUrl))
                        {
                            // The redirect uses up the retry budget: times becomes 1. If the
                            // redirected fetch times out, it is not retried and comes back as a
                            // 504, which is then discarded and the original response is kept.
                            var res = FetchPageCore(newUrl, times + 1, param.Referer, report, pi);
                            if (res.IsSuccessful && res.StatusCode == HttpStatusCode.OK)
                            {
                                response = res;
                            }
                        }
                    }
                }
                if (!IsTimedOut(response))
                {
                    //*.htm4.x、*.html5.0
                    if (response.GetFileType() == FileTypeEnum.Html)
                    {
                        //判断编码是否有差异
                        var htmlSheetEncoding = response.GetResponseEncodingThenGuess();
                        // For a non-UTF-8 encoding, the raw bytes are decoded with it and
                        // re-encoded as UTF-8, so Content and RawBytes agree. For UTF-8, only a
                        // leading BOM is stripped, and Content is rebuilt from the trimmed bytes.
                        if (!htmlSheetEncoding.IsEquals(Encodings.Utf8))
                        {
                            response.Content = Encoding.GetEncoding(htmlSheetEncoding).GetString(response.RawBytes);
                            response.RawBytes = Encoding.UTF8.GetBytes(response.Content ?? "");
                        }
                        else if (response.RawBytes.RemoveUtf8Bom(out var raw))
                        {
                            response.RawBytes = raw;
                            response.Content = Encoding.UTF8.GetString(response.RawBytes);
                        }
                    }

                    // When A19 is set and the body contains this marker URL, the page is fetched
                    // again with times increased and a new slot, and that fetch's response is
                    // returned instead.
                    if (GlobalSettings.A19 && response.Content.IsContains("http://tieba.baidu.com/_PXCK_"))
                    {
                        return FetchPageCore(url, times + 1, param.Referer, report, -1);
                    }

                    AddTraffic(response);
                    return response;
                }

                // The retry passes -1, so the second attempt draws a new slot from IdSlotAllocator.
                if (times < 1)
                {
                    return FetchPageCore(url, times + 1, param.Referer, report, -1);
                }
                Logger.Log(LogSettings.TimeoutRetryFailed + "2: " + url);
                // A second timeout yields a synthetic 504 response with no body instead of null.
                return new RestResponse { StatusCode = HttpStatusCode.GatewayTimeout };
            }
            catch (Exception)
            {
                // Any exception, including one from the re-encoding steps, reports the slot and
                // returns NotFound.
                report.ReportProgress(pi);
                return NotFound;
            }
        }

        internal static IRestResponse FetchModelContent<T>(T model, Action<ProgressInfo> report) where T : IDownloadItem
        {
            return FetchModelContent(model, 0, report, -1);
        }

        private static IRestResponse FetchModelContent<T>(T model, int times, Action<ProgressInfo> report, int npi) where T : IDownloadItem
        {
            if (!model.ObjectUrl.IsHttpUrl())
            {
                return NotFound;
            }
            var pi = npi > -1 ? npi : IdSlotAllocator.Get();
            report.ReportProgress(pi, model.ObjectUrl);

            var param = new HttpParam(new RequestHeader(RequestHeaders.B), AppState.RequestModel.Cookies, model.ObjectUrl)
            {
                UserAgent = AppState.RequestModel.UserAgent,
                Progress = (v, t) => { report.ReportProgress(pi, model.ObjectUrl, v, t); TrafficMeter.AddBytes(v, t); }
            };
            if (!model.PageUrl.IsWhiteSpace())
            {
                param.Referer = model.PageUrl;
            }
            if (AppSettings.TimeoutSeconds > 0)
            {
                param.DownloadTimeout = AppSettings.TimeoutSeconds * 1000;
            }
            ApplyProxy(param, ProxyKind.F2);

            var httpRequest = new HttpRequest(param);
            try
            {
                var response = httpRequest.GetHttpRequest(model.ObjectUrl);
                report.ReportProgress(pi);
                // Status and lowercased content type are written onto the model before the timeout
                // check, so they are set even for timed-out or non-CSS responses.
                model.HttpStatusCode = (int)response.StatusCode;
                model.ContentType = response.ContentType?.ToLower();

                if (!IsTimedOut(response))
                {
                    // Only CSS is kept: any other file type returns NotFound even though the
                    // download itself succeeded.
                    if (response.GetFileType() != FileTypeEnum.Css)
                    {
                        return NotFound;
                    }
                    //判断编码是否有差异
                    var cssSheetEncoding = response.GetResponseEncodingThenGuess();
                    // Unlike the HTML path, the non-UTF-8 branch does not rebuild RawBytes here;
                    // that happens once below for both branches.
                    if (!cssSheetEncoding.IsEquals(Encodings.Utf8))
                    {
                        response.Content = Encoding.GetEncoding(cssSheetEncoding).GetString(response.RawBytes);
                    }
                    else if (response.RawBytes.RemoveUtf8Bom(out var raw))
                    {
                        response.RawBytes = raw;
                        response.Content = Encoding.UTF8.GetString(response.RawBytes);
                    }
                    response.Content = response.Content.DeleteCssSheetCharset();
                    // After Content passes through DeleteCssSheetCharset, RawBytes is rebuilt from
                    // the final Content, so the stored bytes are UTF-8 and match Content. A null
                    // Content gives an empty array.
                    response.RawBytes = Encoding.UTF8.GetBytes(response.Content ?? "");

                    AddTraffic(response);
                    return response;
                }
                if (times < 1)
                {
                    // The retry keeps slot pi, whereas FetchPageCore's timeout retry draws a new
                    // one.
                    return FetchModelContent(model, times + 1, report, pi);
                }
                Logger.Log(LogSettings.TimeoutRetryFailed + "4: " + model.ObjectUrl);
                return new RestResponse { StatusCode = HttpStatusCode.GatewayTimeout };
            }
            catch (Exception)
            {
                report.ReportProgress(pi);
                return NotFound;
            }
        }

        /// <summary>
        /// Public with explicit times and npi, so callers start it themselves, normally with 0 and
        /// -1.
        /// </summary>
        internal static IRestResponse FetchModelRaw<T>(T model, int times, Action<ProgressInfo> report, int npi) where T : IDownloadItem
        {
            if (!model.ObjectUrl.IsHttpUrl())
            {
                return NotFound;
            }
            var pi = npi > -1 ? npi : IdSlotAllocator.Get();
            report.ReportProgress(pi, model.ObjectUrl);

            var param = new HttpParam(new RequestHeader(RequestHeaders.B), AppState.RequestModel.Cookies, model.ObjectUrl)
            {
                UserAgent = AppState.RequestModel.UserAgent,
                Accept = "*/*",
                Progress = (v, t) => { report.ReportProgress(pi, model.ObjectUrl, v, t); TrafficMeter.AddBytes(v, t); },
            };
            if (!model.PageUrl.IsWhiteSpace())
            {
                param.Referer = model.PageUrl;
            }
            if (AppSettings.TimeoutSeconds > 0)
            {
                param.DownloadTimeout = AppSettings.TimeoutSeconds * 1000;
            }
            ApplyProxy(param, ProxyKind.F3);
            var httpRequest = new HttpRequest(param);

            try
            {
                var response = httpRequest.GetHttpRequest(model.ObjectUrl);
                report.ReportProgress(pi);
                if (!IsTimedOut(response))
                {
                    //js
                    if (response.GetFileType() == FileTypeEnum.Js)
                    {
                        //判断编码是否有差异
                        var jsSheetEncoding = response.GetResponseEncodingThenGuess();
                        if (!jsSheetEncoding.IsEquals(Encodings.Utf8))
                        {
                            response.Content = Encoding.GetEncoding(jsSheetEncoding).GetString(response.RawBytes);
                            response.RawBytes = Encoding.UTF8.GetBytes(response.Content ?? "");
                        }
                        else if (response.RawBytes.RemoveUtf8Bom(out var raw))
                        {
                            response.RawBytes = raw;
                            response.Content = Encoding.UTF8.GetString(response.RawBytes);
                        }
                    }
                    AddTraffic(response);
                    return response;
                }
                if (times < 1)
                {
                    return FetchModelRaw(model, times + 1, report, pi);
                }
                Logger.Log(LogSettings.TimeoutRetryFailed + "2: " + model.ObjectUrl);
                return new RestResponse { StatusCode = HttpStatusCode.GatewayTimeout };
            }
            catch (Exception)
            {
                report.ReportProgress(pi);
                return NotFound;
            }
        }

        /// <summary>
        /// Anything but a successful 200 counts as failure, so error statuses are retried once as
        /// well as timeouts. The timeout here is TimeoutSeconds × 2000, so 5 gives 10000.
        /// </summary>
        internal static IRestResponse FetchModelOrFail<T>(T model, int times, Action<ProgressInfo> report, int npi) where T : IDownloadItem
        {
            if (!model.ObjectUrl.IsHttpUrl())
            {
                return NotFound;
            }
            var pi = npi > -1 ? npi : IdSlotAllocator.Get();
            report.ReportProgress(pi, model.ObjectUrl);

            var param = new HttpParam(new RequestHeader(RequestHeaders.B), AppState.RequestModel.Cookies, model.ObjectUrl)
            {
                UserAgent = AppState.RequestModel.UserAgent,
                Progress = (v, t) => { report.ReportProgress(pi, model.ObjectUrl, v, t); TrafficMeter.AddBytes(v, t); },
            };
            if (!model.PageUrl.IsWhiteSpace())
            {
                param.Referer = model.PageUrl;
            }
            if (AppSettings.TimeoutSeconds > 0)
            {
                param.DownloadTimeout = AppSettings.TimeoutSeconds * 2000;
            }
            ApplyProxy(param, ProxyKind.F4);
            var httpRequest = new HttpRequest(param);

            try
            {
                var response = httpRequest.GetHttpRequest(model.ObjectUrl);
                report.ReportProgress(pi);
                if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
                {
                    AddTraffic(response);
                    return response;
                }
                if (times < 1)
                {
                    return FetchModelOrFail(model, times + 1, report, pi);
                }
                Logger.Log(LogSettings.TimeoutRetryFailed + "3: " + model.ObjectUrl);
                // After the retry also fails, the response is a synthetic 504 even when the real
                // failure was, for example, a 404, so the original status is not passed on.
                // RawBytes is null, so nothing is added to traffic.
                return new RestResponse { StatusCode = HttpStatusCode.GatewayTimeout, RawBytes = null };
            }
            catch (Exception)
            {
                report.ReportProgress(pi);
                return NotFound;
            }
        }

        /// <summary>
        /// Only the TimedOut transport status counts here; HTTP error codes and other transport
        /// errors are treated as not timed out and are returned to the caller.
        /// </summary>
        private static bool IsTimedOut(IRestResponse response)
        {
            return response.ResponseStatus == ResponseStatus.TimedOut;
        }

        /// <summary>
        /// TrafficMeter receives the progress values during transfer, while this method adds the
        /// finished body length to TrafficMonitor once per returned response. A null response or
        /// null RawBytes adds nothing.
        /// </summary>
        private static void AddTraffic(IRestResponse res)
        {
            if (res?.RawBytes == null)
            {
                return;
            }
            TrafficMonitor.Add(res.RawBytes.Length);
        }

        private static void ApplyProxy(HttpParam param, ProxyKind type)
        {
            // When GetProxyForType returns null, WebProxy keeps whatever value HttpParam already
            // had.
            var p = ProxyConfigurator.GetProxyForType(type);
            if (p != null)
            {
                param.WebProxy = p;
            }
        }

        /// <summary>
        /// URLs are tried in order, and the result is true as soon as one answers 200 through the
        /// proxy with content containing TranslateApi.ProxyTestMarker. A blank host or an empty list gives
        /// false.
        /// </summary>
        internal static bool TestProxy(List<string> urls, string host, int port, string userName, string password)
        {
            if (host.IsWhiteSpace())
            {
                return false;
            }
            // A host that is not an http URL is prefixed with UrlDefaults.HttpScheme before the proxy
            // address is built.
            if (!host.IsHttpUrl())
            {
                host = UrlDefaults.HttpScheme + host;
            }
            var proxy = new WebProxy($"{host}:{port}");
            // Credentials are attached if either the name or the password is non-blank, and both
            // are trimmed.
            if (!userName.IsWhiteSpace() || !password.IsWhiteSpace())
            {
                proxy.Credentials = new NetworkCredential(userName.Trim(), password.Trim());
            }
            // One HttpRequest, with a 10000 timeout and the proxy, is reused for every test URL,
            // which are fetched one after another.
            var httpRequest = new HttpRequest(new HttpParam
            {
                DownloadTimeout = 10000,
                WebProxy = proxy
            });

            var flag = false;
            foreach (var u in urls)
            {
                var res = httpRequest.GetHttpRequest(u);
                if (res.IsSuccessful && res.StatusCode == HttpStatusCode.OK && res.Content.IsContains(TranslateApi.ProxyTestMarker))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
    }
}
