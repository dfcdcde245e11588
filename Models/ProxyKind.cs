namespace Tool.Models
{
    /// <summary>
    /// Kind of request, each with its own switch for using the proxy (SiteSettings M6-M9).
    /// </summary>
    internal enum ProxyKind
    {
        /// <summary>
        /// 页面
        /// </summary>
        广告 = 1,

        /// <summary>
        /// 资源内容
        /// </summary>
        公安附近 = 2,

        /// <summary>
        /// 资源原始数据
        /// </summary>
        楼盘 = 3,

        /// <summary>
        /// 其它
        /// </summary>
        房源 = 4,

        // Other names used by HttpDownloader (F1..F4): page, resource content, raw resource, other.
        F1 = 广告,
        F2 = 公安附近,
        F3 = 楼盘,
        F4 = 房源,
    }
}
