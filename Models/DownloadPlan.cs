using System;
using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// What is already known before a download pass, keyed by URL: files saved earlier (SavedFiles) and
    /// addresses that failed (FailedUrls).
    /// </summary>
    class DownloadPlan
    {
        public Dictionary<string, TempFileInfo> SavedFiles { get; set; }

        public Dictionary<string, DownloadError> FailedUrls { get; set; }

        /// <summary>
        /// 已知的网址（Dt.db 的 ResourceRecord），按小写（或规范化）网址
        /// </summary>
        public Dictionary<string, ResourceRecord> KnownResources { get; set; }
    }

    /// <summary>
    /// A file saved in the temp folder for a URL.
    /// </summary>
    class TempFileInfo : IDm
    {
        public int _id { get; set; }

        public string Url { get; set; }

        public string TempPathName { get; set; }

        public string TempFileName { get; set; }

        public string ContentType { get; set; }

        public string FileExtensionName { get; set; }

        public int FileCustomType { get; set; }

        public string ResUrl { get; set; }

        /// <summary>
        /// The file name the response header gave (Content-Disposition), if any.
        /// </summary>
        public string FileHeaderName { get; set; }

        /// <summary>
        /// The ResourceType value; MainStore looks files up by it (field name Qk.Ne).
        /// </summary>
        public int TypeEnum { get; set; }

        public DateTime CreateDate { get; set; }
    }

    /// <summary>
    /// A URL whose download ended with an HTTP error status.
    /// </summary>
    class DownloadError : IDm
    {
        public int _id { get; set; }

        public string Url { get; set; }

        public int HttpStatusCode { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
