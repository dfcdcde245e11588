namespace Tool.Common
{
    /// <summary>
    /// 批量下载结果报告（HTML）、顶级域名、清理用的正则和标记。
    /// </summary>
    internal static class StringTableOne
    {
        internal const string TextOne03 = "<br />";
        internal const string TextOne04 = "<a href=\"";
        internal const string TextOne05 = "\" target=\"_blank\">";
        internal const string TextOne06 = "</a>";
        internal const string TextOne07 = "/index.html";
        internal const string TextOne08 = "<span>";
        internal const string TextOne09 = "</span> <a href=\"";
        internal const string TextOne10 = "\" target=\"_blank\">打开</a>";
        internal const string TextOne11 = "<tr";
        internal const string TextOne12 = " class=\"fail\"";
        internal const string TextOne13 = "><td>";
        internal const string TextOne14 = "</td><td>";
        internal const string TextOne15 = "</td><td>";
        internal const string TextOne16 = "</td><td>";
        internal const string TextOne17 = "成功";
        internal const string TextOne18 = "失败";
        internal const string TextOne19 = "</td><td>";
        internal const string TextOne20 = "</td><td>";
        internal const string TextOne21 = "</td></tr>";
        internal const string TextOne22 = "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>$title$</title><style>table{border-collapse:collapse}td,th{border:1px solid #ccc;padding:4px}.fail{color:#c00}</style></head><body><h3>$title$</h3><p>$summary$</p><table><tr><th>序号</th><th>网址</th><th>保存位置</th><th>结果</th><th>原因</th><th>时间</th></tr>$rows$</table></body></html>";
        internal const string TextOne23 = "$title$";
        internal const string TextOne24 = "$rows$";
        internal const string TextOne25 = "$summary$";
        internal const string TextOne26 = "成功 ";
        internal const string TextOne27 = " 个，失败 ";
        internal const string TextOne28 = " 个";
        // 顶级域名，带点
        internal const string TextOne29 = ".com|.net|.org|.cn|.gov|.edu|.info|.biz|.io|.cc|.tv|.me";
        internal const string TextOne30 = @"<!--.*?-->|<(noscript|iframe|object|applet|canvas|svg)\b[^>]*>.*?</\1>|<(?:embed|param|link|base)\b[^>]*>";
        internal const string TextOne31 = "<!--.*?-->";
        internal const string TextOne32 = @"<!--\[if|<!\[endif\]";
        internal const string TextOne33 = @"(\r?\n){2,}";
        internal const string TextOne38 = "<!--mk";
        internal const string TextOne39 = "-->";
        internal const string TextOne40 = "[0-9a-f]{32}";
    }
}
