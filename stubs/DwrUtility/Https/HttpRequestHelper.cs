// Stand-in for the maker's DwrUtility.Https library (not served): the plain HTTP GET its callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DwrUtility.Https
{
    /// <summary>Settings of one request; a null parameter means the defaults below.</summary>
    public class HttpRequestParam
    {
        /// <summary>Follow redirects (default true). When false, a 3xx answer comes back with its Location header.</summary>
        public bool AllowAutoRedirect { get; set; } = true;

        /// <summary>Time limit in milliseconds for connecting and for reading; null keeps the framework's default.</summary>
        public int? DownloadTimeout { get; set; }
    }

    /// <summary>The answer to a request.</summary>
    public class HttpResponseData
    {
        public HttpStatusCode StatusCode { get; internal set; }

        /// <summary>True for a 2xx status.</summary>
        public bool IsSuccessful { get; internal set; }

        /// <summary>The body decoded with the charset the server names, UTF-8 when it names none.</summary>
        public string Content { get; internal set; }

        /// <summary>Response headers; names compare ignoring case.</summary>
        public Dictionary<string, string> Headers { get; internal set; }
    }

    public static class HttpRequestHelper
    {
        /// <summary>
        /// Sends a GET request to url. HTTP error statuses come back as a response; a failure to
        /// connect or a time-out throws the WebException.
        /// </summary>
        public static HttpResponseData GetData(string url, HttpRequestParam param)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";
            req.AllowAutoRedirect = param?.AllowAutoRedirect ?? true;
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (param?.DownloadTimeout != null)
            {
                req.Timeout = param.DownloadTimeout.Value;
                req.ReadWriteTimeout = param.DownloadTimeout.Value;
            }

            HttpWebResponse res;
            try
            {
                res = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse error)
            {
                res = error;
            }

            using (res)
            {
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var key in res.Headers.AllKeys)
                {
                    headers[key] = res.Headers[key];
                }
                var charset = Regex.Match(res.ContentType ?? "", @"charset\s*=\s*[""']?([\w\-]+)", RegexOptions.IgnoreCase);
                Encoding encoding;
                try
                {
                    encoding = charset.Success ? Encoding.GetEncoding(charset.Groups[1].Value) : Encoding.UTF8;
                }
                catch (ArgumentException)
                {
                    encoding = Encoding.UTF8;
                }
                string content;
                using (var stream = res.GetResponseStream())
                using (var reader = new StreamReader(stream, encoding))
                {
                    content = reader.ReadToEnd();
                }
                var code = (int)res.StatusCode;
                return new HttpResponseData
                {
                    StatusCode = res.StatusCode,
                    IsSuccessful = code >= 200 && code < 300,
                    Content = content,
                    Headers = headers
                };
            }
        }
    }
}
