namespace Tool.Models
{
    /// <summary>
    /// Kind of a downloaded resource. Each kind has its temp folder and its type name; without the
    /// original folders a kind is saved in the folder SiteSettings gives for it.
    /// </summary>
    internal enum ResourceType
    {
        /// <summary>
        /// 页面
        /// </summary>
        A = 1,

        /// <summary>
        /// 样式
        /// </summary>
        B = 2,

        /// <summary>
        /// 脚本
        /// </summary>
        C = 3,

        /// <summary>
        /// 图片
        /// </summary>
        D = 4,

        /// <summary>
        /// 背景图片
        /// </summary>
        E = 5,

        /// <summary>
        /// 字体
        /// </summary>
        F = 6,

        /// <summary>
        /// Flash
        /// </summary>
        G = 7,

        /// <summary>
        /// 其它文件
        /// </summary>
        H = 8,

        /// <summary>
        /// 页面链接得到的文件
        /// </summary>
        I = 9,

        // 同一取值的另名；后七个按 SiteSettings.T1-T6 的文件夹（js、css、背景图、图片、字体、文件）。

        Js = C,

        ANTIFASHION = C,

        MIPCOM = B,

        PAGECHAMPS = E,

        MLIANG = D,

        IXIUXIU = F,

        LVHONG = G,

        XTAOBAO = H,

        // 下载任务的称呼（ItemKind）
        ToDocument = A,

        Css = B,

        ImgR = D,

        ImgBg = E,

        Font = F,

        File = H,

        // ResourceExporter 的称呼（ItemKind）

        超链接 = A,

        样式 = B,

        JavaScript = C,

        图片 = D,

        背景图片 = E,

        字体 = F,

        Flash = G,

        其它文件 = H,
    }
}
