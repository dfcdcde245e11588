using System;
using System.Collections.Generic;

namespace Tool.Models
{
    #region 配置类
    /// <summary>
    /// Every crawl and download option in one record. The property defaults below are the values a
    /// new instance starts with.
    /// </summary>
    class SiteSettings: IRecord
    {
        public SiteSettings() { }

        /// <summary>
        /// Property initializers run before this body, so true replaces the defaults of 500 files
        /// and depth 5 with 0 and 27. False keeps the defaults.
        /// </summary>
        public SiteSettings(bool b)
        {
            if (b)
            {
                MaxFileCount = 0;
                MaxDepthLevel = 27;
            }
        }

        public int RecordId { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Defaults to 3 retries.
        /// </summary>
        public int MaxRetryCount { get; set; } = 3;

        public int MaxPageLimit { get; set; } = 500;

        public bool UseLocalCache { get; set; } = true;

        public bool KeepDirectoryTree { get; set; } = true;

        public bool FollowRedirects { get; set; } = true;

        public bool DownloadImages { get; set; } = true;

        public string SourceSiteLabel { get; set; } = "与原站一致";

        /// <summary>
        /// Defaults to 30 seconds.
        /// </summary>
        public int TimeoutSeconds { get; set; } = 30;

        public bool UseProxy { get; set; }
        public bool UseAuth { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyHost { get; set; }

        public string ProxyUser { get; set; }

        public string ProxyPassword { get; set; }

        public bool RewriteLinks { get; set; } = true;

        /// <summary>
        /// Thread and file counts start at 1, so work runs one item at a time until changed.
        /// </summary>
        public int ThreadCount { get; set; } = 1;

        public int ParallelFiles { get; set; } = 1;

        public int RetryLevel { get; set; } = 1;

        public int ProxyType { get; set; }

        public int BatchSize { get; set; } = 1;

        public int CrawlDepth { get; set; } = 1;

        public int ScanDepth { get; set; } = 1;

        public int ImageDepth { get; set; } = 1;

        public int FileDepth { get; set; } = 1;

        /// <summary>
        /// Starts as null. CustomHeaderCount is stored separately and is not kept in step with this
        /// list.
        /// </summary>
        public List<CustomHeader> CustomHeaders { get; set; }

        public int CustomHeaderCount { get; set; }

        public string UserAgent { get; set; }

        public string Referer { get; set; }

        public string AcceptLanguage { get; set; }

        public string AcceptEncoding { get; set; }

        public string CookieText { get; set; }

        public bool ScanCss { get; set; } = true;

        public bool ScanJs { get; set; } = true;

        public bool ScanImages { get; set; } = true;

        public bool ScanFiles { get; set; } = true;

        public bool ScanPages { get; set; } = true;

        public bool ScanLinks { get; set; } = true;

        public int SaveMode { get; set; }

        public string SaveFolder { get; set; }

        public bool ShowProgress { get; set; } = true;

        public bool OverwriteFiles { get; set; }

        public bool SkipExisting { get; set; }

        public bool KeepTimestamps { get; set; }

        /// <summary>
        /// These preview and grid sizes are stored numbers only; nothing here limits them.
        /// </summary>
        public int PreviewWidth { get; set; } = 12;

        public int PreviewHeight { get; set; } = 25;

        public int ColumnCount { get; set; } = 3;

        public int RowCount { get; set; } = 5;

        public string OutputDirectory { get; set; }

        public string LogDirectory { get; set; }

        public int LogLevel { get; set; }

        public string NamingRule { get; set; }

        public int NameLength { get; set; }

        public string TemplateName { get; set; }

        public bool AllowCookies { get; set; } = true;

        public string StartUrl { get; set; }

        public bool ExcludeQueries { get; set; }

        public string IncludePattern { get; set; }

        public string ExcludePattern { get; set; }

        public string FilterPattern { get; set; }

        public bool UseRegexFilter { get; set; }

        public bool IsCaseSensitive { get; set; }

        public string TitleSelector { get; set; }

        public string LinkSelector { get; set; }

        public string ImageSelector { get; set; }

        public string ScriptSelector { get; set; }

        public string StyleSelector { get; set; }

        public string ContentSelector { get; set; }

        public string FooterSelector { get; set; }

        public bool EncodeUrls { get; set; }

        public int EncodingIndex { get; set; }

        public string DefaultEncoding { get; set; }

        public string ProxyScheme { get; set; }

        public int ProxyTimeout { get; set; }

        public bool UseSsl { get; set; }

        /// <summary>
        /// Defaults to 500. The constructor given true sets it to 0.
        /// </summary>
        public int MaxFileCount { get; set; } = 500;

        /// <summary>
        /// Defaults to 5. The constructor given true sets it to 27.
        /// </summary>
        public int MaxDepthLevel { get; set; } = 5;

        public string GroupName { get; set; }

        public bool AllowScripts { get; set; } = true;

        public bool AllowIframes { get; set; } = true;

        public bool GroupEnabled { get; set; }

        public bool AllowForms { get; set; } = true;

        public bool AllowPopups { get; set; } = true;

        /// <summary>
        /// Defaults to 5, and retries to 12.
        /// </summary>
        public int RequestInterval { get; set; } = 5;

        public int RequestRetries { get; set; } = 12;

        public int LimitLevel { get; set; }

        public string HeaderPrefix { get; set; }

        public string HeaderSuffix { get; set; }

        public int HeaderIndex { get; set; }

        public bool HeaderEnabled { get; set; }

        public int HeaderLimit { get; set; }

        public string IdentityName { get; set; }

        public int MirrorMode { get; set; }

        public string MirrorHost { get; set; }

        public int MirrorPort { get; set; }

        public string MirrorPath { get; set; }

        public string MirrorAlias { get; set; }

        public bool MirrorSecure { get; set; }

        public bool MirrorCache { get; set; }

        public bool MirrorVerify { get; set; }

        public bool MirrorLog { get; set; }

        public bool OpenAfterSave { get; set; }

        public bool PrefixEnabled { get; set; }

        public string PrefixText { get; set; }

        public string QueryText { get; set; }

        public string QueryKey { get; set; }

        public int QueryIndex { get; set; }

        public bool RecycleOnFinish { get; set; }

        public string ReportTitle { get; set; }

        public bool ReportEnabled { get; set; }

        public Boolean ReportIncludeErrors { get; set; }

        public Boolean ReportIncludeSizes { get; set; }

        public Boolean ReportIncludeTimes { get; set; }

        public Boolean ReportIncludeLinks { get; set; }

        public Boolean ReportIncludeImages { get; set; }

        public Boolean ReportCompressed { get; set; }

        public string ReportHeader { get; set; }

        public string ReportFooter { get; set; }

        public bool ShowNotifications { get; set; }

        public bool PlaySound { get; set; }

        /// <summary>
        /// Defaults to 5000 ms, which is 5 seconds.
        /// </summary>
        public int PauseMilliseconds { get; set; } = 5000;

        public string SoundFile { get; set; }

        public string IconFile { get; set; }

        /// <summary>
        /// Site-relative folders for each kind of saved resource. Each begins and ends with a
        /// slash.
        /// </summary>
        public string JsFolder { get; set; } = "/static/js/";
        
        public string CssFolder { get; set; } = "/static/css/";

        public string ImageFolder { get; set; } = "/static/image/";

        public string PictureFolder { get; set; } = "/static/picture/";

        public string FontFolder { get; set; } = "/static/font/";

        public string FileFolder { get; set; } = "/static/file/";

        public bool UpdateCheck { get; set; }

        /// <summary>
        /// Evaluating this default decodes and caches EncodedStrings.XzText on first use.
        /// </summary>
        public string ServerRoot { get; set; } = EncodedStrings.XzText;
    }
    #endregion
}
