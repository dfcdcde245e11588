using System;

namespace Tool.Models
{
    /// <summary>
    /// A link to a downloadable file found in a page.
    /// </summary>
    class D20A : IDu
    {
        public int _id { get; set; }

        public Guid FileGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// 页面中的原地址
        /// </summary>
        public string FileHref { get; set; }

        /// <summary>
        /// 解析后的绝对地址
        /// </summary>
        public string FileUrl { get; set; }

        public int FileType { get; set; }
    }
}
