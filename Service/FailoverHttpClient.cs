/*
 * Posts a model, or uploads a file, to a list of endpoints in turn and returns the first
 * successful answer. Each public method walks Urls in list order and calls a private static
 * attempt for one URL. An attempt counts only when the response is successful with status 200, and
 * any exception is swallowed as a plain failure. When every URL fails, or Urls is empty, the
 * public method returns null, so callers cannot tell which endpoints were tried or why they
 * failed.
 */
using DalsaVel;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using Tool.Common;

namespace Tool.Service
{
    internal class FailoverHttpClient
    {
        /// <summary>
        /// Order matters: earlier URLs are preferred, and later ones are reached only after the
        /// earlier ones fail.
        /// </summary>
        internal List<string> Urls { get; set; }

        internal FailoverHttpClient(List<string> urls)
        {
            Urls = urls;
        }

        // Other names used by the licence request: Paa = PostForContent, Ga = PostForBytes.
        internal string Paa<T>(T model) where T : class => PostForContent(model);

        internal byte[] Ga<T>(T model) where T : class => PostForBytes(model);

        internal string PostForContent<T>(T model) where T : class
        {
            foreach (var url in Urls)
            {
                if (PostForContent(url, model, out var content))
                {
                    return content;
                }
            }
            return null;
        }

        private static bool PostForContent<T>(string url, T model, out string content) where T : class
        {
            try
            {
                // A new HttpRequest with a 5000 download timeout is built for each attempt, so
                // every URL gets its own timeout budget.
                var res = new HttpRequest(new HttpParam
                {
                    DownloadTimeout = 5000
                }).PostHttpRequest(url, model);
                if (!res.IsSuccessful || res.StatusCode != HttpStatusCode.OK)
                {
                    content = null;
                    return false;
                }
                content = res.Content;
                return true;
            }
            catch (Exception)
            {
                content = null;
                return false;
            }
        }

        internal byte[] PostForBytes<T>(T model) where T : class
        {
            foreach (var url in Urls)
            {
                if (PostForBytes(url, model, out var bt))
                {
                    return bt;
                }
            }
            return null;
        }

        private static bool PostForBytes<T>(string url, T model, out byte[] bt) where T : class
        {
            try
            {
                var res = new HttpRequest(new HttpParam
                {
                    DownloadTimeout = 5000
                }).PostHttpRequest(url, model);
                if (!res.IsSuccessful || res.StatusCode != HttpStatusCode.OK)
                {
                    bt = null;
                    return false;
                }
                // RawBytes is returned rather than Content, so the payload arrives undecoded.
                bt = res.RawBytes;
                return true;
            }
            catch (Exception)
            {
                bt = null;
                return false;
            }
        }

        internal byte[] UploadFile(string path, string query)
        {
            foreach (var url in Urls)
            {
                if (UploadFile(url, path, query, out var bt))
                {
                    return bt;
                }
            }
            return null;
        }

        private static bool UploadFile(string url, string path, string query, out byte[] bytes)
        {
            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                // The query string goes in parameter s, and the file at path is attached under the
                // field name _.
                request.AddQueryParameter("s", query);
                request.AddFile("_", path);

                var res = client.Execute(request);
                if (!res.IsSuccessful || res.StatusCode != HttpStatusCode.OK)
                {
                    bytes = null;
                    return false;
                }
                bytes = res.RawBytes;
                return true;
            }
            catch (Exception)
            {
                bytes = null;
                return false;
            }
        }
    }
}
