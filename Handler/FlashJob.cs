/*
 * Collects Flash URLs and reduces them to one FlashRecord per URL, each with a fresh Guid. It
 * downloads them through Start. Only downloaded records whose ObjectUrl is not already stored are
 * inserted; the comparison ignores case when ScFlash is Compare.Sc.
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
    /// 动画(DownFlash)
    /// </summary>
    internal class FlashJob : DownloadJobBase
    {
        internal static void Run(Action<ReportMessage> report, int ps, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.FlashFiles);

            // Removes duplicate Flash URLs, comparing them according to UrlComparers.ScFlash. A null URL
            // becomes an empty key. Each unique URL gets a new Guid.
            var alist = DaUrl.GetList<FlashElement>()
                .ToDict(p => p.FlashUrl ?? "", p => p, true, UrlComparers.ScFlash).Select(p => new FlashRecord
                {
                    FlashUrlGuid = Guid.NewGuid(),
                    ObjectUrl = p.Key,
                    PageUrl = p.Value.PageUrl
                })
                .ToList();

            ProgressMessenger.Msg(report, ExtensionTypes.Downloading + AppConstants.FlashFiles);

            var list = Start(alist, ItemKind.Flash, report, ps, dym);

            // Read after the download, so any record stored by that time is excluded from the
            // insert.
            var tlist = DaUrl.GetList<FlashRecord>();

            // Matching the dedupe comparer, keys are lowercased for Compare.Sc; otherwise URLs
            // must match exactly, so "A.swf" and "a.swf" count as different.
            InsertData(UrlComparers.ScFlash == Compare.Sc
                ? list.Except(tlist, p => p.ObjectUrl.ToLower(), p => p.ObjectUrl.ToLower()).ToList()
                : list.Except(tlist, p => p.ObjectUrl, p => p.ObjectUrl).ToList(), report);
        }
    }
}
