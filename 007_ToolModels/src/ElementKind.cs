namespace Tool.Models
{
    /// <summary>
    /// Where a resource was found and what kind it is. Js* members were found inside scripts, Page*
    /// members on pages, and 0 is unclassified.
    /// </summary>
    internal enum ElementKind
    {
        /// <summary>
        /// 未归类资源
        /// </summary>
        Unkown = 0,

        /// <summary>
        /// js内引用图片
        /// </summary>
        JsImg = 1,

        /// <summary>
        /// js内引用js
        /// </summary>
        JsJs = 2,

        /// <summary>
        /// js内引用css
        /// </summary>
        JsCss = 3,

        /// <summary>
        /// 页面上超链接
        /// </summary>
        PageHyperlink = 4,

        /// <summary>
        /// 页面引用图片
        /// </summary>
        PagePic = 5,

        /// <summary>
        /// 页面引用js
        /// </summary>
        PageJs = 6,

        /// <summary>
        /// 页面引用css
        /// </summary>
        PageCss = 7,

        /// <summary>
        /// 页面引用文件
        /// </summary>
        PageFile = 8,

        /// <summary>
        /// js内引用页面
        /// </summary>
        JsPage = 9,

    }
}
