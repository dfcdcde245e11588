using System;
using HtmlAgilityPack;

namespace Tool.Models
{
    /// <summary>
    /// A picture found in a page. PicutureType 1 comes from an attribute, 2 from a srcset entry,
    /// 3 from a regex match.
    /// </summary>
    class D16 : IDu
    {
        public int _id { get; set; }

        public Guid PictureGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// 页面中的原地址
        /// </summary>
        public string PictureHref { get; set; }

        /// <summary>
        /// 解析后的绝对地址
        /// </summary>
        public string PictureUrl { get; set; }

        /// <summary>
        /// 不存入数据库
        /// </summary>
        public HtmlAttribute HtmlAttribute { get; set; }

        public int PicutureType { get; set; }
    }
}
