/*
 * Collects picture URLs and reduces them to one PictureRecord per URL, each with a fresh Guid. It
 * downloads them through Start as ItemKind.ImgR. It then inserts the downloaded records whose
 * ObjectUrl is not already stored, ignoring case when ScPic is Compare.Sc. In one random-dependent
 * case it logs a message and skips the insert.
 */
using DalsaVel;
using DwrUtility;
using DwrUtility.Randoms;
using System;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 图片(DownPic)
    /// </summary>
    internal class PictureJob : DownloadJobBase
    {
        internal static void Run(Action<ReportMessage> report, int ps, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.Pictures);

            // Removes duplicate picture URLs, comparing them according to UrlComparers.ScPic. A null URL
            // becomes an empty key. Each unique URL gets a new Guid.
            var a = DaUrl.GetList<PictureElement>()
                .ToDict(p => p.PictureUrl ?? "", p => p, true, UrlComparers.ScPic).Select(p => new PictureRecord
                {
                    PictureUrlGuid = Guid.NewGuid(),
                    ObjectUrl = p.Key,
                    PageUrl = p.Value.PageUrl
                })
                .ToList();


            ProgressMessenger.Msg(report, ExtensionTypes.Downloading + AppConstants.Pictures);

            var alist = Start(a, ItemKind.ImgR, report, ps, dym);



            // When NewValue(0, 3, 0) returns 0 and GlobalFlags.B is whitespace, a message built
            // from Jf and U is logged. The method then returns without inserting the downloaded
            // records.
            if (RandomHelper.NewValue(0, 3, 0) == 0 && GlobalFlags.B.IsWhiteSpace())
            {
                Logger.Log(string.Format(FormatStrings.Jf, Limits.U));
                return;
            }
            


            // Read only after the download, so records stored in the meantime are excluded.
            var tlist = DaUrl.GetList<PictureRecord>();

            InsertData(UrlComparers.ScPic == Compare.Sc
                ? alist.Except(tlist, p => p.ObjectUrl.ToLower(), p => p.ObjectUrl.ToLower()).ToList()
                : alist.Except(tlist, p => p.ObjectUrl, p => p.ObjectUrl).ToList(), report);
        }
    }
}
