namespace Tool.Common
{
    /// <summary>
    /// 批量下载结果报告（HTML）、顶级域名、清理用的正则和标记。
    /// </summary>
    internal static class HtmlSnippets
    {
        internal const string LineBreak = "<br />";
        internal const string LinkStart = "<a href=\"";
        internal const string LinkTextStart = "\" target=\"_blank\">";
        internal const string LinkEnd = "</a>";
        internal const string IndexFile = "/index.html";
        internal const string FolderStart = "<span>";
        internal const string FolderLinkStart = "</span> <a href=\"";
        internal const string OpenLinkEnd = "\" target=\"_blank\">打开</a>";
        internal const string RowStart = "<tr";
        internal const string FailClass = " class=\"fail\"";
        internal const string FirstCellStart = "><td>";
        internal const string AfterNumberCell = "</td><td>";
        internal const string AfterUrlCell = "</td><td>";
        internal const string AfterFolderCell = "</td><td>";
        internal const string SuccessText = "成功";
        internal const string FailureText = "失败";
        internal const string AfterResultCell = "</td><td>";
        internal const string AfterReasonCell = "</td><td>";
        internal const string RowEnd = "</td></tr>";
        internal const string ReportTemplate = "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>$title$</title><style>table{border-collapse:collapse}td,th{border:1px solid #ccc;padding:4px}.fail{color:#c00}</style></head><body><h3>$title$</h3><p>$summary$</p><table><tr><th>序号</th><th>网址</th><th>保存位置</th><th>结果</th><th>原因</th><th>时间</th></tr>$rows$</table></body></html>";
        internal const string TitlePlaceholder = "$title$";
        internal const string RowsPlaceholder = "$rows$";
        internal const string SummaryPlaceholder = "$summary$";
        internal const string SummarySucceeded = "成功 ";
        internal const string SummaryFailed = " 个，失败 ";
        internal const string SummaryEnd = " 个";
        // 顶级域名，带点
        internal const string TopLevelDomains = ".com|.net|.org|.cn|.gov|.edu|.info|.biz|.io|.cc|.tv|.me";
        internal const string RemovedTagsPattern = @"<!--.*?-->|<(noscript|iframe|object|applet|canvas|svg)\b[^>]*>.*?</\1>|<(?:embed|param|link|base)\b[^>]*>";
        internal const string CommentPattern = "<!--.*?-->";
        internal const string ConditionalCommentPattern = @"<!--\[if|<!\[endif\]";
        internal const string BlankLinesPattern = @"(\r?\n){2,}";
        internal const string MarkerStart = "<!--mk";
        internal const string MarkerEnd = "-->";
        internal const string MarkerIdPattern = "[0-9a-f]{32}";
    }
}
