namespace Tool.Models
{
    /// <summary>
    /// 下载模式：取值与 DownloadMode（主窗体的菜单模式）相同，各文件用的另名取同一值。
    /// </summary>
    internal enum CrawlMode
    {
        /// <summary>
        /// 整站下载
        /// </summary>
        A = 1,

        /// <summary>
        /// 批量网页下载（起始网址最多取 LimitTwo 个，只下载深度 0、1 的网页）
        /// </summary>
        B = 2,

        /// <summary>
        /// 批量整站下载
        /// </summary>
        C = 3,

        /// <summary>
        /// 整站图片下载
        /// </summary>
        D = 4,

        /// <summary>
        /// 生成整站网址
        /// </summary>
        E = 5,

        /// <summary>
        /// 检查网站死链接
        /// </summary>
        F = 6,

        /// <summary>
        /// 提取文件链接
        /// </summary>
        G = 7,

        /// <summary>
        /// 批量文件下载
        /// </summary>
        H = 8,

        Structure = B,

        Qa = B,

        Collect = C,

        Qe = D,

        M4Composer = D,

        Qw = E,

        M5Composer = E,

        Qy = F,

        Update = F,

        M6Composer = F,

        Assigned = H,

        Qr = H,

        Ba = H,

        Ia = H,

        InstagramComposerModel = H,
    }
}
