using System;
using HtmlAgilityPack;

namespace Tool.Models
{
    /// <summary>
    /// A script link found in a page. ScriptType 1 comes from an attribute, 2 from an HTML
    /// comment, 3 from a regex match.
    /// </summary>
    class D10 : IDu
    {
        public int _id { get; set; }

        public Guid ScriptGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// 页面中的原地址
        /// </summary>
        public string ScriptHref { get; set; }

        /// <summary>
        /// 解析后的绝对地址
        /// </summary>
        public string ScriptUrl { get; set; }

        /// <summary>
        /// 不存入数据库
        /// </summary>
        public HtmlAttribute HtmlAttribute { get; set; }

        /// <summary>
        /// 注释节点；不存入数据库
        /// </summary>
        public HtmlNode HtmlNode { get; set; }

        public int ScriptType { get; set; }

        public bool IsDownload { get; set; }
    }
}
