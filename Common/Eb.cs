namespace Tool.Common
{
    /// <summary>
    /// 临时目录中的数据库文件名、试用版的深度和页数，以及“与原站一致”选项。
    /// </summary>
    internal static class Eb
    {
        internal const string Bg = "/Dt.db";
        internal const string Kh = "/Du.db";
        // 试用版的最大深度|最多页面
        internal const string Nk = "2|100";
        // 与 SiteSettings.SourceSiteLabel 相同
        internal const string Si = "与原站一致";
    }
}
