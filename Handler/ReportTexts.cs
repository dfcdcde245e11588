namespace Tool.Handler
{
    /// <summary>
    /// 下载报告、死链报告（HTML）、网址列表和页面压缩的文字。
    /// </summary>
    internal static class ReportTexts
    {
        internal const string BuildingDownloadReport = "正在生成下载报告...";
        internal const string BuildingDeadLinkReport = "正在生成死链报告...";
        /// <summary>
        /// This opens body. Callers append the rest.
        /// </summary>
        internal const string HtmlStart = "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>报告</title></head><body>";
        internal const string DownloadSummary = "<p>下载成功 {0} 个，失败 {1} 个，保存位置：{2}</p>";
        internal const string DownloadTableStart = "<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\"><tr><th>序号</th><th>网址</th><th>文件名</th><th>大小</th></tr>";
        /// <summary>
        /// {1} is used twice, once as the href and once as the visible text.
        /// </summary>
        internal const string DownloadRow = "<tr><td>{0}</td><td><a href=\"{1}\" target=\"_blank\">{1}</a></td><td>{2}</td><td>{3}</td></tr>";
        internal const string TableEnd = "</table>";
        internal const string FailedHeading = "<h3>下载失败的网址</h3>";
        internal const string Paragraph = "<p>{0}</p>";
        internal const string NoDeadLinks = "<p>没有发现死链接</p>";
        internal const string DeadLinkPageCount = "<p>共有 {0} 个页面包含死链接</p>";
        internal const string DeadLinkTableStart = "<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\"><tr><th>序号</th><th>页面</th><th>死链接</th></tr>";
        /// <summary>
        /// {1} is the href and {2} the text. LinkReportWriter passes the same page URL to both.
        /// </summary>
        internal const string DeadLinkRowStart = "<tr><td>{0}</td><td><a href=\"{1}\" target=\"_blank\">{2}</a></td><td>";
        /// <summary>
        /// Each dead link ends in a line break inside the same table cell.
        /// </summary>
        internal const string LineItem = "{0}<br />";
        internal const string RowEnd = "</td></tr>";
        internal const string LoadingHomePage = "正在获取首页...";
        internal const string BuildingUrlList = "正在生成网址列表...";
        // {0} 为保存目录
        internal const string UrlListFile = "{0}/urls.txt";
        // {0} 为保存目录，{1} 为序号
        internal const string UrlListPartFile = "{0}/urls_{1}.txt";
        /// <summary>
        /// {0}/{1} are the file number and file count, and {2}-{3} is the range written to it.
        /// </summary>
        internal const string WritingFile = "正在写入第 {0}/{1} 个文件（{2}-{3}）";
        internal const string WriteFailed = "写入失败 ";
        /// <summary>
        /// There are six placeholders. Passing fewer arguments makes string.Format throw
        /// FormatException.
        /// </summary>
        internal const string Compressing = "正在压缩网页 {0}-{1}/{2} {3}{4}{5}";
        // 页面参数缓存目录，接在 Labels.SettingDir 之后
        internal const string PageCacheDir = "Page/";
    }
}
