using System;
using HtmlAgilityPack;

namespace Tool.Models
{
    /// <summary>
    /// A hyperlink found in a page. PageType 1 comes from a selector attribute, 2 from a regex
    /// match over the raw HTML.
    /// </summary>
    class PageLink
    {
        public Guid PageHyperLinkGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// 页面中的原链接
        /// </summary>
        public string PageHyperLink { get; set; }

        /// <summary>
        /// 解析后的绝对地址
        /// </summary>
        public string PageHyperLinkToUrl { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 链接所在的属性，只在需要原地改写时保留；不存入数据库
        /// </summary>
        public HtmlAttribute HtmlAttribute { get; set; }

        public int PageType { get; set; }

        public bool IsIframe { get; set; }

        /// <summary>
        /// 链接到的网页的深度（iframe 与所在网页相同）
        /// </summary>
        public int Depth { get; set; }
    }
}
