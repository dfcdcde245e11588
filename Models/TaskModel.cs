/*
 * Two enums whose Description attributes carry display text. IntervalSeconds values equal their
 * seconds, so a member casts straight to a number, e.g. (int)Seconds90 is 90. DownloadMode numbers
 * twelve modes from 1 to 12.
 */
using System.ComponentModel;

namespace Tool.Models
{
    /// <summary>
    /// No member is 0, so the default value of this type is not a listed interval.
    /// </summary>
    internal enum IntervalSeconds
    {
        [Description("5")]
        Seconds5 = 5,

        [Description("10")]
        Seconds10 = 10,

        [Description("20")]
        Seconds20 = 20,

        [Description("30")]
        Seconds30 = 30,

        [Description("60")]
        Seconds60 = 60,

        [Description("90")]
        Seconds90 = 90,

        [Description("120")]
        Seconds120 = 120,

        [Description("180")]
        Seconds180 = 180,

        [Description("600")]
        Seconds600 = 600,
    }

    /// <summary>
    /// Numbering starts at 1, so an unset DownloadMode field holds 0, which matches no mode.
    /// </summary>
    internal enum DownloadMode
    {
        [Description("整站下载")]
        SiteDownload = 1,

        [Description("批量网页下载")]
        BatchPageDownload = 2,

        [Description("批量整站下载")]
        BatchSiteDownload = 3,

        [Description("整站图片下载")]
        SiteImageDownload = 4,

        [Description("生成整站网址")]
        GenerateSiteUrls = 5,

        [Description("检查网站死链接")]
        CheckDeadLinks = 6,

        [Description("提取文件链接")]
        ExtractFileLinks = 7,

        [Description("批量文件下载")]
        BatchFileDownload = 8,

        [Description("生成资源验证代码")]
        GenerateVerifyCode = 9,

        [Description("下载链接生成器")]
        DownloadLinkBuilder = 10,

        [Description("导出百度收录网址")]
        ExportBaiduUrls = 11,

        [Description("提取文件Json值")]
        ExtractFileJson = 12,
    }
}
