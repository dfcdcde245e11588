using DalsaVel;
using DwrUtility;
using System;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 背景图片(DownBgImg)
    /// </summary>
    internal class BgImageJob : DownloadJobBase
    {
        internal static void Run(Action<ReportMessage> report, int ps, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.BackgroundPictures);

            // Removes duplicate background URLs, comparing them according to UrlComparers.ScBgImg. A null
            // URL is keyed as an empty string. Each unique URL gets a new Guid.
            var alist = DaUrl.GetList<BackgroundImage>()
                .ToDict(p => p.BgImgUrl ?? "", p => p, true, UrlComparers.ScBgImg).Select(p => new BackgroundImageItem
                {
                    BgImgUrlGuid = Guid.NewGuid(),
                    ObjectUrl = p.Key,
                    PageUrl = p.Value.PageUrl
                }).ToList();

            ProgressMessenger.Msg(report, ExtensionTypes.Downloading + AppConstants.BackgroundPictures);

            var list = Start(alist, ItemKind.ImgBg, report, ps, dym);

            var tlist = DaUrl.GetList<BackgroundImageItem>();

            // Inserts only URLs that are not already stored. When the comparison mode is
            // Compare.Sc, the check ignores case, matching the key comparison above.
            InsertData(UrlComparers.ScBgImg == Compare.Sc
                ? list.Except(tlist, p => p.ObjectUrl.ToLower(), p => p.ObjectUrl.ToLower()).ToList()
                : list.Except(tlist, p => p.ObjectUrl, p => p.ObjectUrl).ToList(), report);
        }
    }
}
