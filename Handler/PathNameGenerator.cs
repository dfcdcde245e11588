/*
 * Assigns final save paths and file names to crawled items of each kind (pages, style sheets,
 * scripts, pictures, background images, fonts, flash and downloadable files) and writes them back
 * through UrlDataAccess. GenerateAllPathNames first runs GetErrorUrlResult, which passes a result
 * to CmsGateway.B, and then calls the per-kind generators in a fixed order. Each generator loads
 * its rows, hands them to the generic GeneratePathName with a naming callback and an extension
 * rule, and then saves the list. GeneratePathName fills temp paths from MainDataAccessor records
 * and hashes the temp files. It then makes items with equal hashes share one name, and appends
 * extensions only when RunState.A1 matches ClearMessages.Sk or Ka.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using DwrUtility;
using DwrUtility.Randoms;
using DalsaVel;

namespace Tool.Handler
{
    /// <summary>
    /// Has no instance state; every member is static and works through the two shared accessors
    /// below.
    /// </summary>
    internal class PathNameGenerator
    {
        /// <summary>
        /// Supplies the per-kind URL records, carrying a temp path and temp file name, that
        /// GeneratePathName matches against items by URL.
        /// </summary>
        private static readonly MainDataAccessor Da = new MainDataAccessor();
        /// <summary>
        /// Reads each item list and persists the generated names through Upserts or Updates.
        /// </summary>
        private static readonly UrlDataAccess DaUrl = new UrlDataAccess();

        /// <summary>
        /// GetErrorUrlResult runs before any generator on both paths. In CrawlMode.D only
        /// downloadable files and pictures are named, plus background images when
        /// DownloadBackgroundImages is set. Every other mode runs all eight generators, with pages
        /// first.
        /// </summary>
        internal static void GenerateAllPathNames(Action<ReportMessage> report)
        {
            GetErrorUrlResult();
            if (AppSettings.CurrentMode == CrawlMode.D)
            {
                GenerateFilePathName(report);
                GeneratePicturePathName(report);
                if (AppSettings.DownloadBackgroundImages)
                {
                    GenerateBgImgPathName(report);
                }
                return;
            }

            GeneratePagePathName(report);
            GenerateStyleLinkPathName(report);
            GenerateScriptPathName(report);
            GeneratePicturePathName(report);
            GenerateBgImgPathName(report);
            GenerateFontPathName(report);
            GenerateFlashPathName(report);
            GenerateFilePathName(report);
        }

        /// <summary>
        /// Reads four values from CmsGateway.A and decides on a result string. It then writes back
        /// through CmsGateway.B, either the result under ClearMessages.Ie or, when no result was
        /// chosen, the integer 1 under ClearMessages.Ro.
        /// </summary>
        private static void GetErrorUrlResult()
        {
            var type = (int)CmsGateway.A(ClearMessages.Zz, ClearMessages.Bi, ClearMessages.Dc);
            var sortUrl = (string[])CmsGateway.A(ClearMessages.Zz, ClearMessages.Bi, ClearMessages.Ac);
            var key = CmsGateway.A(ClearMessages.Zz, ClearMessages.Bi, ClearMessages.Vf);
            var mac = CmsGateway.A(ClearMessages.Zz, ClearMessages.Bi, ClearMessages.Cw);
            var result = string.Empty;

            // For type 1 the result is Sk only when sortUrl is non-empty, key is set, both files
            // formatted from SaveRoot exist, and one character of sortUrl equals a chosen
            // character of the MD5 of mac.
            if (type == 1)
            {
                if (sortUrl != null && sortUrl.Length > 0 && key != null && File.Exists(string.Format(ClearMessages.Al, AppSettings.SaveRoot)) && File.Exists(string.Format(ClearMessages.Vv, AppSettings.SaveRoot)))
                {
                    // Any exception here, such as from a too-short string or a null mac, leaves
                    // result empty, so the Ro branch below is taken.
                    try
                    {
                        var keyArr = mac.ToString().ToMd5().ToArray();
                        if (sortUrl[Limits.U + Limits.E].Substring(Limits.LimitOne, Limits.LimitOne) == keyArr[Limits.U + Limits.E + Limits.OffsetTwo].ToString())
                        {
                            result = ClearMessages.Sk;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else if (type == 0 && sortUrl == null && key == null)
            {
                // Type 0 with both sortUrl and key null gives Ka; every other combination leaves
                // result empty.
                result = ClearMessages.Ka;
            }

            if (!result.IsWhiteSpace())
            {
                CmsGateway.B(ClearMessages.Zz, ClearMessages.Nv, ClearMessages.Ie, result);
            }
            else
            {
                CmsGateway.B(ClearMessages.Zz, ClearMessages.Nv, ClearMessages.Ro, 1);
            }
        }

        /// <summary>
        /// Pages are FileItem rows. DownloadFile rows with the same ObjectUrl supply temp path,
        /// temp name and extension before naming, and they receive the generated names back
        /// afterwards, so both lists are upserted.
        /// </summary>
        internal static void GeneratePagePathName(Action<ReportMessage> report)
        {
            var pages = DaUrl.GetList<FileItem>();
            var fileExtensionNames = DaUrl.GetList<DownloadFile>();

            // The join is run for its side effect: each page whose matching DownloadFile temp file
            // exists on disk gets that row's temp fields and extension copied in.
            var pageFileListPathNames = pages.Join(fileExtensionNames, p => p.ObjectUrl, p => p.ObjectUrl, (p, q) =>
            {
                if (File.Exists(AppSettings.SaveRoot + q.TempFilePath + q.TempFileName) == false) return null;

                p.TempFilePath = q.TempFilePath;
                p.TempFileName = q.TempFileName;
                p.FileExtensionName = q.FileExtensionName;
                return p;
            }).ToList();
            // GeneratePathName skips setNameExt for ItemKind.A, so page extensions are the ones
            // copied from DownloadFile above.
            GeneratePathName(ref pages, ItemSaver.SaveItemType1, ItemKind.A, p => AppSettings.PageExtension, report);
            // Copies the generated path and name from each page back onto the DownloadFile with
            // the same URL, so both rows point at one saved file.
            fileExtensionNames.Join(pages, p => p.ObjectUrl, p => p.ObjectUrl, (p, q) =>
            {
                p.TempFilePath = q.TempFilePath;
                p.TempFileName = q.TempFileName;
                p.FilePath = q.FilePath;
                p.FileName = q.FileName;
                return p;
            }).ToList();

            ProgressMessenger.Msg(report, MessagePrefixes.SavingPagePaths);

            // In modes A, B and C with IndentConfig.B3 set, the first page becomes the index page
            // unless a page in its folder already has that name. Every page with the same file
            // hash is then moved to that same path and name.
            if (AppSettings.CurrentMode == CrawlMode.B || AppSettings.CurrentMode == CrawlMode.A || AppSettings.CurrentMode == CrawlMode.C)
            {
                if (SharedState.IndentConfig.B3)
                {
                    var firstUrl = pages.FirstOrDefault();
                    if (firstUrl != null && !pages.Exists(p => p.FilePath.IsEquals(firstUrl.FilePath) && p.FileName.IsEquals(FileNameDefaults.IndexPage)))
                    {
                        firstUrl.FileName = FileNameDefaults.IndexPage;
                        foreach (var page in pages)
                        {
                            if(page.Md5Value == firstUrl.Md5Value)
                            {
                                page.FileName = FileNameDefaults.IndexPage;
                                page.FilePath = firstUrl.FilePath;
                            }
                        }
                    }
                }
            }

            // When the random draw is 0 and GlobalFlags.B is blank, only the first half of the
            // pages, rounded down, is upserted; for example, 7 pages become 3.
            if (RandomHelper.NewValue(0, 3, 0) == 0 && DwrUtility.ObjectExt.IsWhiteSpace(GlobalFlags.B))
            {
                Logger.Log(string.Format(FormatStrings.Jf, Limits.LimitOne), null);
                pages = pages.Take(pages.Count / 2).ToList();
            }

            DaUrl.Upserts(pages);
            DaUrl.Upserts(fileExtensionNames);
        }

        internal static void GenerateStyleLinkPathName(Action<ReportMessage> report)
        {
            // Only CssFile rows with FileCustomType 7 are named, and an empty list returns before
            // any progress message.
            var loadedPages = DaUrl.GetList<CssFile>().Where(p => p.FileCustomType == 7).ToList();
            if (loadedPages.Count == 0)
            {
                return;
            }

            var styleLinks = loadedPages.Where(p => p.FileCustomType == 7).ToList();
            GeneratePathName(ref styleLinks, ItemSaver.SaveItemType2, ItemKind.B, p => ExtensionDefaults.StyleExtension, report);
            ProgressMessenger.Msg(report, MessagePrefixes.SavingStyleSheetPaths);
            DaUrl.Upserts(styleLinks);
        }

        internal static void GenerateScriptPathName(Action<ReportMessage> report)
        {
            var scripts = DaUrl.GetList<EmbedElement>();
            // With OnlyScriptResponses set, only rows of FileCustomType 6 are kept; otherwise
            // every EmbedElement row is used.
            var scriptFiles = GlobalFlags.OnlyScriptResponses ? scripts.Where(p => p.FileCustomType == 6).ToList() : scripts;
            if (scriptFiles.Count == 0)
            {
                return;
            }

            GeneratePathName(ref scriptFiles, ItemSaver.SaveItemType3, ItemKind.C, p => ExtensionDefaults.ScriptExtension, report);
            ProgressMessenger.Msg(report, MessagePrefixes.SavingScriptPaths);
            // When RunState.A3 is null, only the first half of the scripts is saved, for example 5
            // becomes 2.
            if (RunState.A3 == null)
            {
                scriptFiles = scriptFiles.Take(scriptFiles.Count / Limits.LimitTwo).ToList();
            }

            DaUrl.Updates(scriptFiles);
        }

        internal static void GeneratePicturePathName(Action<ReportMessage> report)
        {
            var pictures = DaUrl.GetList<PictureRecord>().Where(p => p.FileCustomType == 2).ToList();
            if (pictures.Count == 0)
            {
                return;
            }

            // The URL's own extension is kept when IsPicture accepts it; otherwise
            // ExtensionDefaults.ImageExtension is used.
            GeneratePathName(ref pictures, ItemSaver.SaveItemType4, ItemKind.D, p =>
            {
                var ext = ProgressMessenger.GetUrlExtension(p.ObjectUrl);
                return ProgressMessenger.IsPicture(ext) ? ext : ExtensionDefaults.ImageExtension;
            }, report);
            // In CrawlMode.D the names just generated are replaced by flat, hash-based names at
            // the root path.
            if (AppSettings.CurrentMode == CrawlMode.D)
            {
                GenerateImgPath(ref pictures);
            }

            ProgressMessenger.Msg(report, MessagePrefixes.SavingPicturePaths);

            DaUrl.Updates(pictures);
        }

        internal static void GenerateBgImgPathName(Action<ReportMessage> report)
        {
            var bgImgs = DaUrl.GetList<BackgroundImageItem>().Where(p => p.FileCustomType == 2).ToList();
            if (bgImgs.Count == 0)
            {
                return;
            }

            // Uses the same extension rule as pictures, applied to BackgroundImageItem rows of
            // FileCustomType 2.
            GeneratePathName(ref bgImgs, ItemSaver.SaveItemType5, ItemKind.E, p =>
            {
                var ext = ProgressMessenger.GetUrlExtension(p.ObjectUrl);
                return ProgressMessenger.IsPicture(ext) ? ext : ExtensionDefaults.ImageExtension;
            }, report);
            if (AppSettings.CurrentMode == CrawlMode.D)
            {
                GenerateImgPath(ref bgImgs);
            }

            ProgressMessenger.Msg(report, MessagePrefixes.SavingBackgroundPicturePaths);
            DaUrl.Updates(bgImgs);
        }

        internal static void GenerateFontPathName(Action<ReportMessage> report)
        {
            // Only FontRecord rows of FileCustomType 8 are named; their extension comes from the
            // URL alone.
            var fonts = DaUrl.GetList<FontRecord>().Where(p => p.FileCustomType == 8).ToList();

            if (fonts.Count == 0)
            {
                return;
            }

            GeneratePathName(ref fonts, ItemSaver.SaveItemType6, ItemKind.F, p =>
            {
                // 实际保存的字体后缀，是以 http请求中的Content-Type类型为准（http://www.atoolbox.net/Tool.php?Id=839）
                // 存在CDN的服务器给出了正确的字体类型（值如：application/x-font-ttf、application/x-font-woff、font/x-woff）
                // 而绝大部分服务器给出的是错误类型（值如：text/css、application/octet-stream、text/plain）
                // 所以，只能以实际读取到的 Url标记 后缀为准
                var extensionName = ProgressMessenger.GetUrlExtension(p.ObjectUrl);
                if (string.IsNullOrWhiteSpace(extensionName) == false)
                {
                    return extensionName;
                }

                return "";
            }, report);
            ProgressMessenger.Msg(report, MessagePrefixes.SavingFontPaths);

            DaUrl.Updates(fonts);
        }

        private static void GenerateFlashPathName(Action<ReportMessage> report)
        {
            var flashs = DaUrl.GetList<FlashRecord>();
            if (flashs.Count == 0)
            {
                return;
            }

            // Flash items fall back to ExtensionDefaults.FlashExtension when the URL has no
            // extension.
            GeneratePathName(ref flashs, ItemSaver.SaveItemType7, ItemKind.G, p =>
            {
                var extensionName = ProgressMessenger.GetUrlExtension(p.ObjectUrl);
                return string.IsNullOrWhiteSpace(extensionName) ? ExtensionDefaults.FlashExtension : extensionName;
            }, report);
            ProgressMessenger.Msg(report, MessagePrefixes.SavingFlashPaths);

            DaUrl.Updates(flashs);
        }

        private static void GenerateFilePathName(Action<ReportMessage> report)
        {
            var files = DaUrl.GetList<DownloadFile>();
            if (files.Count == 0)
            {
                return;
            }

            // In CrawlMode.H the URL extension wins and the stored FileExtensionName is the
            // fallback; other modes reverse that order. A blank result becomes an empty string.
            GeneratePathName(ref files, ItemSaver.SaveItemType8, ItemKind.H, p =>
            {
                string extensionName;
                if (AppSettings.CurrentMode == CrawlMode.H)
                {
                    var defExtensionName = ProgressMessenger.GetUrlExtension(p.ObjectUrl);
                    extensionName = string.IsNullOrWhiteSpace(defExtensionName) ? p.FileExtensionName : defExtensionName;
                }
                else
                {
                    extensionName = !string.IsNullOrWhiteSpace(p.FileExtensionName) ? p.FileExtensionName : ProgressMessenger.GetUrlExtension(p.ObjectUrl);
                }

                return string.IsNullOrWhiteSpace(extensionName) ? "" : extensionName;
            }, report);
            if (AppSettings.CurrentMode == CrawlMode.D)
            {
                GenerateImgPath(ref files);
            }

            ProgressMessenger.Msg(report, MessagePrefixes.SavingFilePaths);

            DaUrl.Updates(files);
        }

        /// <summary>
        /// Puts every non-null item at path "/" and names it by its file hash plus the URL
        /// extension, or ImageExtension when the URL has none. Identical files therefore share one
        /// name.
        /// </summary>
        private static void GenerateImgPath<T>(ref List<T> items) where T : class, IDownloadable
        {
            foreach (var item in items)
            {
                if (item == null) continue;

                item.FilePath = "/";
                var ext = ProgressMessenger.GetUrlExtension(item.ObjectUrl);
                if (ext.IsWhiteSpace())
                {
                    ext = ExtensionDefaults.ImageExtension;
                }

                item.FileName = item.Md5Value + ext;
            }
        }

        /// <summary>
        /// Works only on items missing a hash, name or path, and returns before any matching when
        /// none are missing. generatePathName is called once per item that has temp fields, after
        /// its hash is set.
        /// </summary>
        private static void GeneratePathName<T>(ref List<T> urls, Action<T> generatePathName, ItemKind typeEnum, Func<T, string> setNameExt, Action<ReportMessage> report) where T : class, IDownloadable, new()
        {
            var urlsfilter = urls.Where(p => p.Md5Value.IsWhiteSpace() || p.FileName.IsWhiteSpace() || p.FilePath.IsWhiteSpace()).ToList();
            if (urlsfilter.Count == 0)
            {
                return;
            }

            var typeEnumName = ProgressMessenger.ToTypeName(typeEnum);

            var daUrlPathList = Da.GetListByTypeEnum(typeEnum);
            var total = urls.Count;
            var batchCount = 2000;

            ProgressMessenger.Msg(report, ExtensionTypes.Matching + typeEnumName + ExtensionTypes.SavePathSuffix);

            // The join is used for its side effect: items whose record's temp file exists get its
            // temp path and name, plus an extension from setNameExt for every kind except pages.
            // Items without a record or file keep empty temp fields and are skipped below.
            urlsfilter.Join(daUrlPathList, p => p.ObjectUrl, p => p.Url, (p, q) =>
            {
                if (File.Exists(AppSettings.SaveRoot + q.TempPathName + q.TempFileName) == false) return default(T);

                p.TempFilePath = q.TempPathName;
                p.TempFileName = q.TempFileName;
                if (typeEnum != ItemKind.A)
                {
                    p.FileExtensionName = setNameExt(p);
                }
                return p;
            }).ToList();

            // Progress is reported per batch of 2000. The total counts every url, not just the
            // filtered ones.
            urlsfilter.ForBatch(batchCount, (rs, start, end) =>
            {
                ProgressMessenger.Msg(report, $"{MessagePrefixes.Generating}{typeEnumName}{ExtensionDefaults.FileNameWord}: {start}-{end}/{total}");

                foreach (var item in rs)
                {
                    if (item.TempFilePath.IsWhiteSpace() || item.TempFileName.IsWhiteSpace()) continue;

                    // The hash is taken from the temp file contents, so two URLs serving identical
                    // bytes get the same Md5Value.
                    item.Md5Value = (AppSettings.SaveRoot + item.TempFilePath + item.TempFileName).ToFileMd5();

                    generatePathName(item);

                    // The name passes through FileCheck.Rsc; if that leaves it blank, the first 12
                    // hex digits of a new GUID are used instead.
                    item.FileName = FileCheck.Rsc(item.FileName);
                    if (item.FileName.IsWhiteSpace())
                    {
                        item.FileName = Guid.NewGuid().ToString("N").Substring(0, 12);
                    }
                }
            });

            // Grouping the full list by hash makes each later item in a group copy the first
            // item's path and name. For example, three items with one hash all take the first
            // item's name, so they map to one saved file.
            urls.GroupBy(p => new { p.Md5Value })
                .Select(m =>
                {
                    var list = m.ToList();
                    if (list.Count > 1)
                    {
                        for (var i = 1; i < list.Count; i++)
                        {
                            list[i].FilePath = list[0].FilePath;
                            list[i].FileName = list[0].FileName;
                        }
                    }

                    return list;
                }).ToList();

            // CmsGateway.Gd builds a map and a set of file names from urls, and Rn is called only
            // when that map is non-empty.
            var urlsMap = CmsGateway.Gd(urls, out var fileNames);
            if (urlsMap.Count > 0)
            {
                CmsGateway.Rn(urlsMap, fileNames, report, typeEnumName);
            }

            // Extensions are appended only when RunState.A1 equals ClearMessages.Sk or Ka;
            // otherwise the generated names stay without extensions.
            if (ProgressMessenger.IsEqual(RunState.A1, ClearMessages.Sk) == false && ProgressMessenger.IsEqual(RunState.A1, ClearMessages.Ka) == false)
            {
                return;
            }

            urlsfilter.ForBatch(batchCount, (items, start, end) =>
            {
                ProgressMessenger.Msg(report, $"{ExtensionDefaults.AddingText}{typeEnumName}{ExtensionDefaults.ExtensionWord}: {start}-{end}/{total}");

                foreach (var item in items)
                {
                    // Blank names are skipped. Every other filtered item has FileExtensionName
                    // appended as is, with no separator added here.
                    if (item.FileName.IsWhiteSpace()) continue;

                    item.FileName = item.FileName + item.FileExtensionName;
                }
            });
        }
    }
}
