/*
 * Queues resources found in crawled pages for download and stores the links each page refers to.
 * Synchronize returns at once in Qw and Qy modes. Outside Qr mode, CollectPageResources first
 * parses saved pages that have no PageRecord yet, merges each group's results in MergeResults and
 * writes them in SaveResults, then runs SyncLinkedResources. Synchronize then builds DownloadFile
 * entries from resource rows and file links and inserts those whose URL is not yet stored. Every
 * insert goes through DaUrl, and each InsertNew helper re-reads stored rows so that rows from
 * earlier groups are not inserted twice.
 */
using DalsaVel;
using DwrUtility;
using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.DataAccess;
using Tool.Models;
using Tool.Parse;
using Tool.Service;
using Tool.Common;

namespace Tool.Handler
{
    internal class PageFileSync
    {
        /// <summary>
        /// Da supplies only the resource rows read at the start of Synchronize; every other read
        /// and every insert in this class goes through DaUrl.
        /// </summary>
        private static readonly TableDataAccess Da = new TableDataAccess();
        private static readonly UrlDataAccess DaUrl = new UrlDataAccess();

        /// <summary>
        /// Url下载
        /// </summary>
        internal static void Synchronize(CrawlState dym, Action<ReportMessage> report)
        {
            // In Qw and Qy modes nothing is read or written.
            if (AppSettings.CurrentMode == CrawlMode.Qw) return;
            if (AppSettings.CurrentMode == CrawlMode.Qy) return;

            // The rows are read once, before page collection, and this same list is used by
            // CollectPageResources and by the file selection below.
            var rows = Da.GetList<ResourceRecord>();
            // In Qr mode no pages are parsed; only stored rows and file links are queued.
            if (AppSettings.CurrentMode != CrawlMode.Qr)
            {
                ProgressMessenger.Msg(report, MessagePrefixes.CollectingPageResources);
                CollectPageResources(rows, report, dym);
            }


            // Type 2 rows are always taken, and type 3 rows only when IncludeCustomFiles is set or
            // the mode is Qr. ToDict keys on ObjectUrl with null read as "", so rows sharing a URL
            // give one entry. IsDown checks DataFolderTrimmed followed by TempFilePath and
            // TempFileName; for a path "a/" and name "b.pdf" it checks DataFolderTrimmed +
            // "a/b.pdf".
            var files = rows
                .Where(p => p.FileCustomType == 2 ||
                       (AppSettings.IncludeCustomFiles && p.FileCustomType == 3) ||
                       (AppSettings.CurrentMode == CrawlMode.Qr && p.FileCustomType == 3))
                .ToDict(p => p.ObjectUrl ?? "", p => p)
                .Select(m => new DownloadFile
                {
                    FileUrlGuid = Guid.NewGuid(),
                    ObjectUrl = m.Value.ObjectUrl,
                    ContentType = m.Value.ContentType,
                    FileExtensionName = m.Value.FileExtensionName,
                    TempFilePath = m.Value.TempFilePath,
                    TempFileName = m.Value.TempFileName,
                    HttpStatusCode = m.Value.HttpStatusCode,
                    FileCustomType = m.Value.FileCustomType,
                    ResUrl = m.Value.ResUrl,
                    IsDown = System.IO.File.Exists($"{AppSettings.DataFolderTrimmed}{m.Value.TempFilePath}{m.Value.TempFileName}")
                })
                .ToList();

            // File links are first reduced to one per FileUrl. The left join gives a null q for a
            // link that matches no entry above, and only those links are kept. They are added with
            // just a URL and a fresh GUID. This match is case-sensitive.
            var excfiles = DaUrl.GetList<FileLink>()
                .ToDict(p => p.FileUrl ?? "", p => p)
                .Select(p => p.Value)
                .ToList()
                .LeftJoin(files, p => p.FileUrl, p => p.ObjectUrl, (p, q) =>
                   new { p, q }
                )
              .Where(m => m.q == null)
              .Select(m => new DownloadFile
              {
                  FileUrlGuid = Guid.NewGuid(),
                  ObjectUrl = m.p.FileUrl,
                  ContentType = null,
                  FileExtensionName = null,

              })
              .ToList();

            files.AddRange(excfiles);

            // With no candidates the download table is not read at all.
            if (files.Count > 0)
            {
                var urldb = DaUrl.GetList<DownloadFile>();
                // Entries whose URL is already in the download table are dropped, so running again
                // does not queue duplicates. The match ignores case only when ScFile is set to
                // Compare.Sc; a null URL is compared as null, as in the case-sensitive match.
                var result = (UrlComparers.ScFile == Compare.Sc ?
                    files.Except(urldb, p => p.ObjectUrl?.ToLower(), p => p.ObjectUrl?.ToLower()) :
                    files.Except(urldb, p => p.ObjectUrl, p => p.ObjectUrl)).ToList();

                // The result can be empty when every URL is already stored.
                DaUrl.InsertBulk(result);
            }
        }

        /// <summary>
        /// Returns without reading anything when CmsGateway.Cdi() is false.
        /// </summary>
        private static void CollectPageResources(List<ResourceRecord> rows, Action<ReportMessage> report, CrawlState dym)
        {
            if (!CmsGateway.Cdi()) return;
            ProgressMessenger.Msg(report, FormatStrings.CollectingResources);
            var data = DaUrl.GetList<PageRecord>()
                .Select(p => p.PageGuid)
                .Distinct()
                .ToList();
            // Pages that already have a PageRecord are skipped by PageGuid. Of the rest, only type
            // 1 rows whose saved file exists under SaveRoot are parsed. Note that this check uses
            // SaveRoot, not the DataFolderTrimmed path used in Synchronize.
            var pLists = rows.Except(data, p => p.PageGuid, p => p).ToList()
                .Where(p => p.FileCustomType == 1 && System.IO.File.Exists($"{AppSettings.SaveRoot}{p.TempFilePath}{p.TempFileName}"))
                .ToList();
            ProgressMessenger.Msg(report, FormatStrings.SelectingPages);
            // The values are unused. The keys are all page URLs of this run, and MergeResults
            // drops any link, script, A9 or A10 entry whose URL is one of these pages.
            var dict = pLists.ToDict(p => p.ObjectUrl, p => string.Empty);
            var total = pLists.Count;
            pLists.ForBatch(50, (batch, st, et) =>
            {
                // st is the batch's start position, passed on so that progress messages count
                // against the whole page list.
                ParsePageBatch(batch, dict, st, total, report);
            });
            // This runs after all page batches, so the style sheet link list it reads includes the
            // links that SaveResults inserted.
            SyncLinkedResources(report, dym);
            // The parsed pages are also stored as FileItem rows mapped from their resource rows.
            var data1 = MapperHelper.Mapper<ResourceRecord, FileItem>(pLists);
            DaUrl.InsertBulk(data1);
        }


        private static void ParsePageBatch(List<ResourceRecord> pLists, Dictionary<string, string> dict, int st, int total, Action<ReportMessage> report)
        {
            // Each page is wrapped with an empty Value, which rel fills with that page's parse
            // result.
            var pl = ProgressMessenger.Clone(pLists).Select(p => new KeyValue<ResourceRecord, DataModel> { Key = p }).ToList();
            // At most 20 parse tasks run at once when IsExtended is set, and 10 otherwise.
            int taskLimit = GlobalFlags.IsExtended ? 20 : 10;
            int batchSize = 50;
            bool allowStepTimeout = true;
            Action<KeyValue<ResourceRecord, DataModel>> rel = item =>
            {
                // HtmlNode and HtmlAttribute are cleared on A1 and A2 entries, so the results held
                // until MergeResults do not keep references to the parsed HTML.
                var m = PageParser.GetPageUrl(item.Key);
                m.A1.ForEach(obj =>
                {
                    obj.HtmlNode = null;
                    obj.HtmlAttribute = null;
                });
                // Links flagged IsPreFile are removed before merging, so they are never stored.
                m.A1.RemoveAll(p => p.IsPreFile);
                m.A2.ForEach(obj =>
                {
                    obj.HtmlNode = null;
                    obj.HtmlAttribute = null;
                });
                item.Value = m;
            };
            pl.RunTaskLimitedBatchProcessing(taskLimit, batchSize, allowStepTimeout, rel,
                items =>
                {
                    // Each finished group is merged and saved through MergeResults.
                    MergeResults(items, dict);
                }, new TaskExt.TaskMessage<KeyValue<ResourceRecord, DataModel>>
                {

                    Start = () =>
                    {
                        ProgressMessenger.Msg(report, string.Format(FormatStrings.AnalysingFrom, st, total));
                    },
                    Processed = (id, item, s, t) =>
                     {
                         // s and t are offset by st, so a range such as 5–10 in a batch starting
                         // at 50 is shown as 55–60 of total.
                         ProgressMessenger.Msg(report, string.Format(FormatStrings.AnalysingRange, st + s, st + t, total, item.Key.ObjectUrl));
                     }
                });
        }

        internal static void SyncLinkedResources(Action<ReportMessage> report, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ClearMessages.SyncingStyleSheetLinks);
            var linkdb = DaUrl.GetList<CssLink>();
            // linkdb1 holds the same objects as linkdb, and linkdb is placed in model.A1 below.
            var linkdb1 = linkdb.Where(p => p.IsDownload == false).ToList();
            ProgressMessenger.Msg(report, ClearMessages.SyncingStyleSheetLinks + "..");
            var scriptdb = DaUrl.GetList<CssFile>();
            ProgressMessenger.Msg(report, ClearMessages.SyncingStyleSheetLinks + "....");
            // The GUIDs are taken before DownloadStyleSheets changes the model. Afterwards only entries whose GUID
            // was not present before are inserted.
            var linkGuid = linkdb.Select(p => p.LinkGuid).ToList();
            var scriptGuid = scriptdb.Select(p => p.LinkUrlGuid).ToList();
            var model = new DataModel
            { A1 = linkdb, A9 = scriptdb };
            // model is passed by ref, and the records the download step collects are forwarded to
            // RecordCollector together with the crawl state.
            ResourceCollector.DownloadStyleSheets(ref model, HttpService.FetchModelContent<IDownloadable>, report, (items, type) =>
            {
                RecordCollector.CollectRecords(items, dym, report, type);
            }, dym);
            // Only links that started as not downloaded are written back, which keeps any change
            // DownloadStyleSheets made to their download state.
            DaUrl.Updates(linkdb1);
            var data1 = model.A1.Except(linkGuid, p => p.LinkGuid, p => p).ToList();
            DaUrl.InsertBulk(data1);
            // A3, A5, A12 and A13 are inserted in full, without checking against stored rows.
            DaUrl.InsertBulk(model.A3);
            DaUrl.InsertBulk(model.A5);
            // Of the new A9 entries, only those with FileCustomType 7 are stored.
            var data2 = model.A9.Except(scriptGuid, p => p.LinkUrlGuid, p => p).ToList()
                .Where(p => p.FileCustomType == 7)
                .ToList();
            DaUrl.InsertBulk(data2);
            DaUrl.InsertBulk(model.A12);
            DaUrl.InsertBulk(model.A13);
        }


        /// <summary>
        /// Combines every page's results into one model, so each table gets one bulk insert per
        /// group. A PageRecord per page lets CollectPageResources skip that page later.
        /// </summary>
        private static void MergeResults(List<KeyValue<ResourceRecord, DataModel>> rs, Dictionary<string, string> pages)
        {
            var models = new DataModel();
            var plist = new List<PageRecord>();
            foreach (var item in rs)
            {
                var model = item.Value;
                models.A7.AddRange(model.A7);
                models.A8.AddRange(model.A8);
                // Entries with a null URL are dropped here, as are those pointing at a page of
                // this run.
                var alinks = model.A1.Where(p => p.LinkUrl != null && !pages.ContainsKey(p.LinkUrl)).ToList();
                models.A1.AddRange(alinks);
                var ascripts = model.A2.Where(p => p.ScriptUrl != null && !pages.ContainsKey(p.ScriptUrl)).ToList();
                models.A2.AddRange(ascripts);
                models.A3.AddRange(model.A3);
                models.A5.AddRange(model.A5);
                models.A6.AddRange(model.A6);
                models.A16.AddRange(model.A16);
                var a9s = model.A9.Where(p => p.ObjectUrl != null && !pages.ContainsKey(p.ObjectUrl)).ToList();
                models.A9.AddRange(a9s);
                var a10s = model.A10.Where(p => p.ObjectUrl != null && !pages.ContainsKey(p.ObjectUrl)).ToList();
                models.A10.AddRange(a10s);
                models.A12.AddRange(model.A12);
                models.A13.AddRange(model.A13);
                models.A14.AddRange(model.A14);
                models.A15.AddRange(model.A15);

                // A4 and A11 are kept only when the picture rule allows this page's depth.
                if (IncludePicturesAtDepth(item.Key.Depth))
                {
                    models.A4.AddRange(model.A4);
                    models.A11.AddRange(model.A11);
                }

                // Only the id and PageGuid are copied, which is all the PageGuid check in
                // CollectPageResources needs.
                plist.Add(new PageRecord { _id = item.Key._id, PageGuid = item.Key.PageGuid });
            }
            SaveResults(models, plist);
        }

        private static void SaveResults(DataModel model, List<PageRecord> page)
        {
            // Outside Qe mode, all seven lists go through the InsertNew helpers, which remove
            // stored and repeated entries.
            switch (AppSettings.CurrentMode)
            {
                // Qe mode stores pictures and A11 only, and stores links, background images, A9
                // and A12 only when DownloadBackgroundImages is set.
                case CrawlMode.Qe:

                    if (AppSettings.DownloadBackgroundImages) {
                        InsertNewLinks(model.A1);
                        InsertNewBgImages(model.A3);
                    }
                    InsertNewPictures(model.A4);
                    break;
                default:
                    InsertNewLinks(model.A1);
                    InsertNewScripts(model.A2);
                    InsertNewBgImages(model.A3);
                    InsertNewPictures(model.A4);
                    InsertNewFonts(model.A5);
                    InsertNewFlashes(model.A6);
                    InsertNewFiles(model.A16);
                    break;
            }

            if (AppSettings.CurrentMode == CrawlMode.Qe)
            {
                if (AppSettings.DownloadBackgroundImages) {
                    DaUrl.InsertBulk(model.A9);
                    DaUrl.InsertBulk(model.A12);
                }
                DaUrl.InsertBulk(model.A11);
            }
            else
            {
                // These lists are inserted as they come, without checking against stored rows.
                DaUrl.InsertBulk(model.A9);
                DaUrl.InsertBulk(model.A10);
                DaUrl.InsertBulk(model.A12);
                DaUrl.InsertBulk(model.A11);
                DaUrl.InsertBulk(model.A13);
                DaUrl.InsertBulk(model.A14);
            }
            // Page records are written last, after their resources.
            DaUrl.InsertBulk(page);
        }

        /// <summary>
        /// Entries whose (LinkHref, LinkUrl) pair is already stored are dropped, and the rest are
        /// reduced to one per pair. For example, two identical pairs not yet stored give one
        /// insert.
        /// </summary>
        private static void InsertNewLinks(List<CssLink> data)
        {
            var links = DaUrl.GetList<CssLink>();
            var distinctlinks = data.Except(links, p => new LinkHrefKey<string, string>(p.LinkHref, p.LinkUrl), p => new LinkHrefKey<string, string>(p.LinkHref, p.LinkUrl)).ToList();
            var result = distinctlinks.ToDict(p => new LinkHrefKey<string, string>(p.LinkHref, p.LinkUrl), p => p)
               .Select(p => p.Value)
               .ToList();

            DaUrl.InsertBulk(result);
        }

        /// <summary>
        /// Works like InsertNewLinks, keyed on the (ScriptHref, ScriptUrl) pair.
        /// </summary>
        private static void InsertNewScripts(List<ScriptLink> data)
        {
            var scripts = DaUrl.GetList<ScriptLink>();
            var distinctscripts = data.Except(scripts, p => new ScriptHrefKey<string, string>(p.ScriptHref, p.ScriptUrl), p => new ScriptHrefKey<string, string>(p.ScriptHref, p.ScriptUrl))
                .ToList();

            var result = distinctscripts.ToDict(p => new ScriptHrefKey<string, string>(p.ScriptHref, p.ScriptUrl), p => p)
                .Select(p => p.Value)
                .ToList();
            DaUrl.InsertBulk(result);
        }

        /// <summary>
        /// Works like InsertNewLinks, keyed on the (BgImgHref, BgImgUrl) pair.
        /// </summary>
        private static void InsertNewBgImages(List<BackgroundImage> data)
        {
            var bgimgs = DaUrl.GetList<BackgroundImage>();
            var distinctbgimgs = data.Except(bgimgs, p => new BgImageHrefKey<string, string>(p.BgImgHref, p.BgImgUrl), p => new BgImageHrefKey<string, string>(p.BgImgHref, p.BgImgUrl))
                .ToList();

            var result = distinctbgimgs.ToDict(p => new BgImageHrefKey<string, string>(p.BgImgHref, p.BgImgUrl), p => p)
                .Select(p => p.Value)
                .ToList();
            DaUrl.InsertBulk(result);
        }

        /// <summary>
        /// Works like InsertNewLinks, keyed on the (PictureHref, PictureUrl) pair.
        /// </summary>
        private static void InsertNewPictures(List<PictureElement> data)
        {
            var pics = DaUrl.GetList<PictureElement>();
            var distinctpics = data.Except(pics, p => new PictureHrefKey<string, string>(p.PictureHref, p.PictureUrl), p => new PictureHrefKey<string, string>(p.PictureHref, p.PictureUrl))
                .ToList();

            var result = distinctpics.ToDict(p => new PictureHrefKey<string, string>(p.PictureHref, p.PictureUrl), p => p)
            .Select(p => p.Value)
            .ToList();
            DaUrl.InsertBulk(result);

        }

        /// <summary>
        /// Works like InsertNewLinks, keyed on the (FontHref, FontUrl) pair.
        /// </summary>
        private static void InsertNewFonts(List<FontElement> data)
        {
            var fonts = DaUrl.GetList<FontElement>();
            var distinctfonts = data.Except(fonts, p => new FontHrefKey<string, string>(p.FontHref, p.FontUrl), p => new FontHrefKey<string, string>(p.FontHref, p.FontUrl))
                .ToList();

            var result = distinctfonts.ToDict(p => new FontHrefKey<string, string>(p.FontHref, p.FontUrl), p => p)
               .Select(p => p.Value)
               .ToList();
            DaUrl.InsertBulk(result);

        }

        /// <summary>
        /// Works like InsertNewLinks, keyed on the (FlashHref, FlashUrl) pair.
        /// </summary>
        private static void InsertNewFlashes(List<FlashElement> data)
        {
            var flashs = DaUrl.GetList<FlashElement>();
            var distinctflashs = data.Except(flashs, p => new FlashHrefKey<string, string>(p.FlashHref, p.FlashUrl), p => new FlashHrefKey<string, string>(p.FlashHref, p.FlashUrl))
                .ToList();
            var result = distinctflashs.ToDict(p => new FlashHrefKey<string, string>(p.FlashHref, p.FlashUrl), p => p)
              .Select(p => p.Value)
              .ToList();

            DaUrl.InsertBulk(result);
        }
        /// <summary>
        /// Works like InsertNewLinks, keyed on the (FileHref, FileUrl) pair.
        /// </summary>
        private static void InsertNewFiles(List<FileLink> data)
        {
            var fonts = DaUrl.GetList<FileLink>();
            var distinctfonts = data.Except(fonts, p => new FileHrefKey<string, string>(p.FileHref, p.FileUrl), p => new FileHrefKey<string, string> (p.FileHref, p.FileUrl))
                .ToList();

            var result = distinctfonts.ToDict(p => new FileHrefKey<string, string>(p.FileHref, p.FileUrl), p => p)
               .Select(p => p.Value)
               .ToList();
            DaUrl.InsertBulk(result);

        }

        /// <summary>
        /// Returns true for any depth when A23 is null or true. When A23 is false, J1 decides: A1
        /// includes every depth, A2 every depth but 1, A3 only depth 1, and A4 none; any other
        /// value gives false. For example, depth 1 under A2 gives false.
        /// </summary>
        static bool IncludePicturesAtDepth(int depth)
        {
            var result = false;
            if (GlobalFlags.A23 == null) {
                result = true;
            }
            else if(GlobalFlags.A23 == true)
            {
                result = true;
            }
            else
            {
                switch ((PictureSaving.PageScope)SharedState.IndentConfig.J1)
                {
                    case PictureSaving.PageScope.A1:
                        result = true;
                        break;
                    case PictureSaving.PageScope.A2:
                        result = depth == 1 ? false : true;
                        break;

                    case PictureSaving.PageScope.A3:
                        result = depth == 1 ? true : false;
                        break;
                    case PictureSaving.PageScope.A4:
                        result = false;
                        break;

                }
            }

            return result;
        }
    }
}
