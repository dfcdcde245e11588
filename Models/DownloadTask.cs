/*
 * Describes one download job: the URLs to fetch, base URL and save path, a running flag, and a
 * callback that receives string messages.
 */
using System;
using System.Collections.Generic;

namespace Tool.Models
{
    class DownloadTask
    {
        public List<string> Urls { get; set; }

        public string SavePath { get; set; }

        public string BaseUrl { get; set; }

        public Action<string> ProgressCallback { get; set; }

        public bool IsRunning { get; set; }
    }
}
