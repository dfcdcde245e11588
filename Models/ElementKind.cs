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

        // 以下为同一取值的另名：A-E 为页面内的超链接、图片、脚本、样式、文件，Gi-Gl 为 js 内的图片、脚本、样式、页面；
        // 其余为识别链接时按取值区分规则所用的名字。

        A = PageHyperlink,

        B = PagePic,

        C = PageJs,

        D = PageCss,

        E = PageFile,

        Gi = JsImg,

        Gj = JsJs,

        Gk = JsCss,

        Gl = JsPage,

        /// <summary>
        /// 页面图片：空格及 srcset 的逗号为边界
        /// </summary>
        Weight = PagePic,

        /// <summary>
        /// 页面文件：转义的引号（&amp;quot; 等）为边界
        /// </summary>
        Line = PageFile,

        /// <summary>
        /// 页面样式：括号包住的 url() 由样式解析处理
        /// </summary>
        Color = PageCss,

        /// <summary>
        /// 页面脚本
        /// </summary>
        X1 = PageJs,

        /// <summary>
        /// js内脚本
        /// </summary>
        Hover = JsJs,

        /// <summary>
        /// js内图片
        /// </summary>
        Img = JsImg,

        /// <summary>
        /// js内样式：代码中的标点说明不是链接
        /// </summary>
        StyleCss = JsCss,

        /// <summary>
        /// js内页面
        /// </summary>
        Link = JsPage,

    }
}
