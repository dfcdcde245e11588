using System;
using HtmlAgilityPack;

namespace Tool.Models
{
    /// <summary>
    /// A flash object found in a page.
    /// </summary>
    class D14 : IDu
    {
        public int _id { get; set; }

        public Guid FlashGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// 页面中的原地址
        /// </summary>
        public string FlashHref { get; set; }

        /// <summary>
        /// 解析后的绝对地址
        /// </summary>
        public string FlashUrl { get; set; }

        /// <summary>
        /// 不存入数据库
        /// </summary>
        public HtmlAttribute HtmlAttribute { get; set; }
    }
}
