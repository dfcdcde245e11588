using System;
using System.Collections.Generic;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 一个网页中只能在导出后按脚本匹配的链接（网页、样式表、脚本、图片、文件）。
    /// </summary>
    internal class LinkSet
    {
        /// <summary>
        /// Every list starts empty, so LinkMatcher reads Count without null checks.
        /// </summary>
        public List<PageLink> Page { get; set; } = new List<PageLink>();

        public List<D8> Link { get; set; } = new List<D8>();

        public List<D10> Script { get; set; } = new List<D10>();

        public List<D16> Picture { get; set; } = new List<D16>();

        public List<D20A> File { get; set; } = new List<D20A>();
    }

    /// <summary>
    /// 一批下载结果要写入的数据：NewUrls 新网址、UpdatedUrls 更新的网址、PageLinks 网页与链接（Dt.db），TempFiles 已保存的临时文件、
    /// Errors 出错的网址（Dm.db）。
    /// </summary>
    internal class ResultBundle
    {
        /// <summary>
        /// Unlike LinkSet, these lists have no initializer and stay null until they are assigned.
        /// </summary>
        public List<ResourceRecord> NewUrls { get; set; }

        public List<ResourceRecord> UpdatedUrls { get; set; }

        public List<PageLinkRecord> PageLinks { get; set; }

        public List<TempFileInfo> TempFiles { get; set; }

        public List<DownloadError> Errors { get; set; }
    }

    /// <summary>
    /// ScrapeRunner 的两种步骤：PictureStep 用于整站图片下载，OtherStep 用于其它模式（返回脚本中找到的网页链接）。
    /// </summary>
    internal class RunStepHandlers
    {
        /// <summary>
        /// The summary says which mode uses which step. The other step may be left null.
        /// </summary>
        public Action<int> PictureStep { get; set; }

        public Func<int, List<PageLink3>> OtherStep { get; set; }
    }

    /// <summary>
    /// 已分析过的网页（Du.db），再次运行时跳过。
    /// </summary>
    internal class PageRecord : IDu
    {
        /// <summary>
        /// _id is the database key. PageGuid is what identifies the page across runs.
        /// </summary>
        public int _id { get; set; }

        public Guid PageGuid { get; set; }
    }

    /// <summary>
    /// 网页和它的一个链接（Dt.db，检查死链接时保存）。
    /// </summary>
    internal class PageLinkRecord : IDt
    {
        public int _id { get; set; }

        public Guid PageGuid { get; set; }

        public string HyperLink { get; set; }

        public string ToUrl { get; set; }
    }

    /// <summary>
    /// 导出搜索引擎收录网址的参数：Domain 域名，PageCount 结果页数。
    /// </summary>
    internal class SearchOptions
    {
        public string Domain { get; set; }

        public int PageCount { get; set; }
    }

    /// <summary>
    /// 搜索结果中的一条链接（QiUrl.db）：A 结果链接，B 它指向的地址（未解析时为空），C 所在页。
    /// </summary>
    internal class UrlRecord : IRecord
    {
        public int _id { get; set; }

        public string A { get; set; }

        public string B { get; set; }

        public int C { get; set; }
    }

    /// <summary>
    /// 搜索结果的下一页（QiUrl.db）：A 页号，B 地址。
    /// </summary>
    internal class PageLink2 : IRecord
    {
        public int _id { get; set; }

        public int A { get; set; }

        public string B { get; set; }
    }

    /// <summary>
    /// 解析失败时最后收到的内容。
    /// </summary>
    internal class LastResponse
    {
        public string Value { get; set; }
    }
}
