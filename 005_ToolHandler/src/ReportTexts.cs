namespace Tool.Handler
{
    /// <summary>
    /// 下载报告、死链报告（HTML）、网址列表和页面压缩的文字。
    /// </summary>
    internal static class ReportTexts
    {
        internal const string Cd = "正在生成下载报告...";
        internal const string Ae = "正在生成死链报告...";
        internal const string Qy = "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>报告</title></head><body>";
        internal const string Dz = "<p>下载成功 {0} 个，失败 {1} 个，保存位置：{2}</p>";
        internal const string Jy = "<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\"><tr><th>序号</th><th>网址</th><th>文件名</th><th>大小</th></tr>";
        internal const string Kc = "<tr><td>{0}</td><td><a href=\"{1}\" target=\"_blank\">{1}</a></td><td>{2}</td><td>{3}</td></tr>";
        internal const string Yo = "</table>";
        internal const string Yd = "<h3>下载失败的网址</h3>";
        internal const string Bb = "<p>{0}</p>";
        internal const string Dq = "<p>没有发现死链接</p>";
        internal const string Pg = "<p>共有 {0} 个页面包含死链接</p>";
        internal const string Ln = "<table border=\"1\" cellspacing=\"0\" cellpadding=\"4\"><tr><th>序号</th><th>页面</th><th>死链接</th></tr>";
        internal const string Yr = "<tr><td>{0}</td><td><a href=\"{1}\" target=\"_blank\">{2}</a></td><td>";
        internal const string Ag = "{0}<br />";
        internal const string Cx = "</td></tr>";
        internal const string Cr = "正在获取首页...";
        internal const string Fg = "正在生成网址列表...";
        // {0} 为保存目录
        internal const string Pi = "{0}/urls.txt";
        // {0} 为保存目录，{1} 为序号
        internal const string Nn = "{0}/urls_{1}.txt";
        internal const string Em = "正在写入第 {0}/{1} 个文件（{2}-{3}）";
        internal const string Gf = "写入失败 ";
        internal const string Da = "正在压缩网页 {0}-{1}/{2} {3}{4}{5}";
        // 页面参数缓存目录，接在 Labels.SettingDir 之后
        internal const string Os = "Page/";
    }
}
