/*
 * Collects font URLs and reduces them to one FontRecord per URL, each with a fresh Guid. It
 * downloads them through Start, then inserts only the downloaded records whose ObjectUrl is not
 * already stored. The comparison is case-insensitive when ScFont is Compare.Sc, and null URLs are
 * tolerated throughout.
 */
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
    /// 字体(DownFont)
    /// </summary>
    internal class FontJob : DownloadJobBase
    {
        internal static void Run(Action<ReportMessage> report, int ps, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.FontFiles);

            // Removes duplicate font URLs, comparing them according to UrlComparers.ScFont. A null URL
            // becomes an empty key. A null value gives a null PageUrl.
            var alist = DaUrl.GetList<FontElement>()
                .ToDict(p => p.FontUrl ?? "", p => p, true, UrlComparers.ScFont).Select(p => new FontRecord
                {
                    FontUrlGuid = Guid.NewGuid(),
                    ObjectUrl = p.Key,
                    PageUrl = p.Value?.PageUrl
                })
                .ToList();

            ProgressMessenger.Msg(report, ExtensionTypes.Downloading + AppConstants.FontFiles);

            var list = Start(alist, ItemKind.Font, report, ps, dym);

            // Loaded after the download, so the except step sees rows stored up to this point.
            var tlist = DaUrl.GetList<FontRecord>();

            // The null-conditional ToLower keys a null ObjectUrl as null instead of throwing.
            InsertData(UrlComparers.ScFont == Compare.Sc
                ? list.Except(tlist, p => p.ObjectUrl?.ToLower(), p => p.ObjectUrl?.ToLower()).ToList()
                : list.Except(tlist, p => p.ObjectUrl, p => p.ObjectUrl).ToList(), report);
        }
    }
}
