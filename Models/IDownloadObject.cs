using System;

namespace Tool.Models
{
    /// <summary>
    /// One resource being downloaded: where it came from, its temporary and final locations, and
    /// the response details.
    /// </summary>
    interface IDownloadObject : IRecord
    {
        /// <summary>
        /// Read-only here, so it identifies the object for its whole lifetime.
        /// </summary>
        Guid Guid { get; }

        /// <summary>
        /// 原URL地址
        /// </summary>
        string ObjectUrl { get;set; }

        /// <summary>
        /// 临时文件路径
        /// </summary>
        string TempFilePath { get; set; }

        /// <summary>
        /// 临时文件名
        /// </summary>
        string TempFileName { get; set; }

        /// <summary>
        /// Http响应状态码
        /// </summary>
        int HttpStatusCode { get; set; }

        /// <summary>
        /// Http响应内容类型
        /// </summary>
        string ContentType { get; set; }

        /// <summary>
        /// 是否已经下载
        /// </summary>
        Boolean IsDown { get; set; }

        /// <summary>
        /// 最终文件路径
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// 最终文件名
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// 文件MD5值
        /// </summary>
        string Md5Value { get; set; }

        /// <summary>
        /// 爬虫深度
        /// </summary>
        int Depth { get; set; }

        /// <summary>
        /// 扩展名
        /// </summary>
        string FileExtensionName { get; set; }

        /// <summary>
        /// 自定义文件类型
        /// </summary>
        int FileCustomType { get; set; }

        /// <summary>
        /// Kept apart from PageUrl so that a resource and the page that refers to it can both be
        /// tracked.
        /// </summary>
        string ResUrl { get; set; }

        string PageUrl { get; set; }

        /// <summary>
        /// 包含扩展名
        /// </summary>
        string FileHeaderName { get; set; }
    }
}
