using System;
using System.Collections.Generic;

namespace Tool.Models
{
    /// <summary>
    /// 采集到的一个网址（Dt.db）：网页、文件或尚未判断的链接。FileCustomType：0 未知，1 网页，
    /// 2 文件，3 其它内容，4 没有扩展名的链接。
    /// </summary>
    class ResourceRecord : IDownloadObject, IDt
    {
        /// <summary>
        /// _id is the row number. Guid is a separate identity that stays with the record.
        /// </summary>
        public int _id { get; set; }

        /// <summary>
        /// Every new instance gets a fresh Guid. A value read from the database replaces it.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public Guid PageGuid { get; set; }

        public string ObjectUrl { get; set; }

        public string TempFilePath { get; set; }

        public string TempFileName { get; set; }

        public int HttpStatusCode { get; set; }

        public string ContentType { get; set; }

        public bool IsDown { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public string Md5Value { get; set; }

        public int Depth { get; set; }

        public string FileExtensionName { get; set; }

        /// <summary>
        /// The codes 0 to 4 are listed in the class summary. Other record types reuse this field
        /// with their own codes.
        /// </summary>
        public int FileCustomType { get; set; }

        public string ResUrl { get; set; }

        public string PageUrl { get; set; }

        public string FileHeaderName { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 由 iframe 链接到的网页，深度与所在网页相同
        /// </summary>
        public bool IsIframe { get; set; }

        /// <summary>
        /// 网页中找到的链接，保存前清空
        /// </summary>
        public List<PageLink> PageHyperLinks { get; set; }
    }

    /// <summary>
    /// 已下载的样式表（Du.db）；FileCustomType 7 为下载成功的样式表。
    /// </summary>
    class CssFile : DownloadRecord
    {
        public Guid LinkUrlGuid { get; set; }
    }

    /// <summary>
    /// 已下载的脚本（Du.db）；FileCustomType 6 为响应是脚本。
    /// </summary>
    class EmbedElement : DownloadRecord
    {
        public Guid ScriptUrlGuid { get; set; }

        /// <summary>
        /// Among the Du.db download records, only scripts also carry the page they came from.
        /// </summary>
        public Guid PageGuid { get; set; }
    }

    /// <summary>
    /// 已下载的图片（Du.db）；FileCustomType 2 为下载成功。
    /// </summary>
    class PictureRecord : DownloadRecord
    {
        public Guid PictureUrlGuid { get; set; }
    }

    /// <summary>
    /// 已下载的背景图片（Du.db）；FileCustomType 2 为下载成功。
    /// </summary>
    class BackgroundImageItem : DownloadRecord
    {
        public Guid BgImgUrlGuid { get; set; }
    }

    /// <summary>
    /// 已下载的字体（Du.db）；FileCustomType 8 为下载成功。
    /// </summary>
    class FontRecord : DownloadRecord
    {
        public Guid FontUrlGuid { get; set; }
    }

    /// <summary>
    /// 已下载的 Flash（Du.db）。
    /// </summary>
    class FlashRecord : DownloadRecord
    {
        public Guid FlashUrlGuid { get; set; }
    }

    /// <summary>
    /// 要下载或已下载的其它文件（Du.db）。
    /// </summary>
    class DownloadFile : DownloadRecord
    {
        public Guid FileUrlGuid { get; set; }
    }

    /// <summary>
    /// Du.db 中下载对象的共同字段。
    /// </summary>
    abstract class DownloadRecord : IDownloadObject, IDu
    {
        /// <summary>
        /// These fields match ResourceRecord's, so both kinds serve as IDownloadObject.
        /// </summary>
        public int _id { get; set; }

        /// <summary>
        /// As in ResourceRecord, each new instance gets its own Guid until a stored one is set.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();

        public string ObjectUrl { get; set; }

        public string TempFilePath { get; set; }

        public string TempFileName { get; set; }

        public int HttpStatusCode { get; set; }

        public string ContentType { get; set; }

        public bool IsDown { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public string Md5Value { get; set; }

        public int Depth { get; set; }

        public string FileExtensionName { get; set; }

        /// <summary>
        /// The meaning depends on the subclass: 7 for a stylesheet, 6 for a script, 2 for a picture
        /// or background, and 8 for a font.
        /// </summary>
        public int FileCustomType { get; set; }

        public string ResUrl { get; set; }

        public string PageUrl { get; set; }

        public string FileHeaderName { get; set; }
    }

    /// <summary>
    /// 样式表（网页的 style 或样式表文件）中的背景图片链接（Du.db）。BgImgType 4 来自脚本。
    /// </summary>
    class BackgroundImage : IDu
    {
        public int _id { get; set; }

        public Guid BgImgGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// 原链接
        /// </summary>
        public string BgImgHref { get; set; }

        /// <summary>
        /// 解析后的绝对地址
        /// </summary>
        public string BgImgUrl { get; set; }

        /// <summary>
        /// CssLinkParser sets 1 for links from styles, and the summary gives 4 for links from
        /// scripts.
        /// </summary>
        public int BgImgType { get; set; }
    }

    /// <summary>
    /// 样式表中的字体链接（Du.db）。
    /// </summary>
    class FontElement : IDu
    {
        public int _id { get; set; }

        public Guid FontGuid { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        /// <summary>
        /// FontHref is the text found inside url(), and FontUrl is that text resolved against the
        /// page.
        /// </summary>
        public string FontHref { get; set; }

        public string FontUrl { get; set; }
    }

    /// <summary>
    /// 脚本中找到的链接（Du.db）：Link 为原文字，ToUrl 为按网页解析后的地址。
    /// </summary>
    class PageLink3 : IDu
    {
        public int _id { get; set; }

        public Guid PageGuid { get; set; }

        public string PageUrl { get; set; }

        public Guid ScriptGuid { get; set; }

        public string ScriptUrl { get; set; }

        public string Link { get; set; }

        public string ToUrl { get; set; }
    }

    /// <summary>
    /// 一个网页的分析结果，以及导出时用的链接表。
    /// </summary>
    class DataModel
    {
        /// <summary>
        /// 样式表链接
        /// </summary>
        public List<D8> A1 { get; set; } = new List<D8>();

        /// <summary>
        /// 脚本链接
        /// </summary>
        public List<D10> A2 { get; set; } = new List<D10>();

        /// <summary>
        /// 背景图片链接
        /// </summary>
        public List<BackgroundImage> A3 { get; set; } = new List<BackgroundImage>();

        /// <summary>
        /// 图片链接
        /// </summary>
        public List<D16> A4 { get; set; } = new List<D16>();

        /// <summary>
        /// 字体链接
        /// </summary>
        public List<FontElement> A5 { get; set; } = new List<FontElement>();

        /// <summary>
        /// Flash 链接
        /// </summary>
        public List<D14> A6 { get; set; } = new List<D14>();

        /// <summary>
        /// 网页链接
        /// </summary>
        public List<PageLink> A7 { get; set; } = new List<PageLink>();

        /// <summary>
        /// 网页和文件
        /// </summary>
        public List<FileItem> A8 { get; set; } = new List<FileItem>();

        /// <summary>
        /// 样式表文件
        /// </summary>
        public List<CssFile> A9 { get; set; } = new List<CssFile>();

        /// <summary>
        /// 脚本文件
        /// </summary>
        public List<EmbedElement> A10 { get; set; } = new List<EmbedElement>();

        /// <summary>
        /// 图片文件
        /// </summary>
        public List<PictureRecord> A11 { get; set; } = new List<PictureRecord>();

        /// <summary>
        /// 背景图片文件
        /// </summary>
        public List<BackgroundImageItem> A12 { get; set; } = new List<BackgroundImageItem>();

        /// <summary>
        /// 字体文件
        /// </summary>
        public List<FontRecord> A13 { get; set; } = new List<FontRecord>();

        /// <summary>
        /// Flash 文件
        /// </summary>
        public List<FlashRecord> A14 { get; set; } = new List<FlashRecord>();

        /// <summary>
        /// 其它文件
        /// </summary>
        public List<DownloadFile> A15 { get; set; } = new List<DownloadFile>();

        /// <summary>
        /// 文件链接
        /// </summary>
        public List<D20A> A16 { get; set; } = new List<D20A>();

        /// <summary>
        /// 按网址查找已保存文件的字典
        /// </summary>
        public SavedFileLookup Dict { get; set; }

        /// <summary>
        /// 脚本中的样式表、脚本、图片、网页链接对应的保存路径
        /// </summary>
        public List<HtmlLinkEntry> Dcss { get; set; } = new List<HtmlLinkEntry>();

        /// <summary>
        /// Djs, Dpic and Dpage follow Dcss for scripts, pictures and pages. Every list here starts
        /// empty so callers can Add directly, but Dict starts null.
        /// </summary>
        public List<HtmlLinkEntry> Djs { get; set; } = new List<HtmlLinkEntry>();

        public List<HtmlLinkEntry> Dpic { get; set; } = new List<HtmlLinkEntry>();

        public List<HtmlLinkEntry> Dpage { get; set; } = new List<HtmlLinkEntry>();
    }

    /// <summary>
    /// 原链接（Link，脚本中时还有所在脚本 JsUrl）和它保存后的路径。
    /// </summary>
    class HtmlLinkEntry
    {
        public string JsUrl { get; set; }

        public string Link { get; set; }

        public string Path { get; set; }
    }

    /// <summary>
    /// 导出时按网址（或原链接）查找已保存文件的字典。
    /// </summary>
    class SavedFileLookup
    {
        /// <summary>
        /// 网页和文件：网址 → 保存路径
        /// </summary>
        public Dictionary<string, string> A8ObjectUrl { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// A8ObjectUrl above maps to a path, while these map to the whole record. Keys use the
        /// default ordinal comparer, so URL case must match exactly.
        /// </summary>
        public Dictionary<string, CssFile> A9ObjectUrl { get; set; } = new Dictionary<string, CssFile>();

        public Dictionary<string, EmbedElement> A10ObjectUrl { get; set; } = new Dictionary<string, EmbedElement>();

        public Dictionary<string, PictureRecord> A11ObjectUrl { get; set; } = new Dictionary<string, PictureRecord>();

        public Dictionary<string, BackgroundImageItem> A12ObjectUrl { get; set; } = new Dictionary<string, BackgroundImageItem>();

        public Dictionary<string, FontRecord> A13ObjectUrl { get; set; } = new Dictionary<string, FontRecord>();

        public Dictionary<string, FlashRecord> A14ObjectUrl { get; set; } = new Dictionary<string, FlashRecord>();

        public Dictionary<string, DownloadFile> A15ObjectUrl { get; set; } = new Dictionary<string, DownloadFile>();

        /// <summary>
        /// These three are looked up by the original link text rather than by a downloaded file's
        /// address.
        /// </summary>
        public Dictionary<string, HtmlLinkEntry> DjsLink { get; set; } = new Dictionary<string, HtmlLinkEntry>();

        public Dictionary<string, HtmlLinkEntry> DpicLink { get; set; } = new Dictionary<string, HtmlLinkEntry>();

        public Dictionary<string, HtmlLinkEntry> DcssLink { get; set; } = new Dictionary<string, HtmlLinkEntry>();
    }
}
