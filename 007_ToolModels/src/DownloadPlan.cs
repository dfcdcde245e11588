using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// What is already known before a download pass, keyed by URL: files saved earlier (Mps) and
    /// addresses that failed (Ers).
    /// </summary>
    class DownloadPlan
    {
        public Dictionary<string, TempFileInfo> Mps { get; set; }

        public Dictionary<string, DownloadError> Ers { get; set; }
    }

    /// <summary>
    /// A file saved in the temp folder for a URL.
    /// </summary>
    class TempFileInfo
    {
        public string Url { get; set; }

        public string TempPathName { get; set; }

        public string TempFileName { get; set; }

        public string ContentType { get; set; }

        public string FileExtensionName { get; set; }

        public int FileCustomType { get; set; }

        public string ResUrl { get; set; }
    }

    /// <summary>
    /// A URL whose download ended with an HTTP error status.
    /// </summary>
    class DownloadError
    {
        public string Url { get; set; }

        public int HttpStatusCode { get; set; }
    }
}
