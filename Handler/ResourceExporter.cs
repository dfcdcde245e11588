/*
 * Exports crawled items from the temp download area into the save directory, with one method per
 * item kind. Each method can drop items whose output file already exists, then hands the list to
 * ProcessItems, which runs a per-item action under a concurrency limit that depends on the kind.
 * Pages are rewritten against the saved-file lookup, styles and scripts have their links replaced,
 * and the other kinds are copied. Text writes go through TryWrite under one shared lock, with a
 * single retry after 200 ms. A static flag caches a key check that runs once and is shared by all
 * calls.
 */
using DwrUtility;
using DwrUtility.Randoms;
using DalsaVel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using System.Threading;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Parse;

namespace Tool.Handler
{
    /// <summary>
    /// 文件处理
    /// </summary>
    internal class ResourceExporter
    {
        /// <summary>
        /// Stays null until the first ProcessItems call that has items, then holds true or false
        /// for the rest of the process, so the check below runs at most once.
        /// </summary>
        private static bool? IsKeyValid { set; get; } = null;

        private static void ProcessItems<T>(List<T> objectUrlModels, ItemKind typeEnum, Action<T> action, Action<ReportMessage> report) where T : IDownloadable, new()
        {
            // An empty list returns before any message or key check, so the cached flag stays
            // unset until a kind with items arrives.
            if (objectUrlModels.Count == 0) return;
            var typeName = ProgressMessenger.ToTypeName(typeEnum);
            ProgressMessenger.Msg(report, $@"{AppConstants.Saving}{typeName}");
            if (IsKeyValid == null)
            {
                // Set to false before the check so an early return below still marks the check as
                // done. In the offline case this call exports nothing, while later calls skip the
                // check and go on.
                IsKeyValid = false;
                if (GlobalFlags.A10 == Limits.LimitOne)
                {
                    if (GlobalFlags.IsOffline) return;
                    var list = GlobalFlags.KeyItems.OrderBy(p => ProgressMessenger.ToSqlGui(p.Id)).ToList();
                    // Compares single characters taken from two KeyItems entries after ordering
                    // them by Id, and only a match sets the flag to true.
                    if (list[Limits.LimitTwo].B.Substring(Limits.U, Limits.LimitOne) == list[Limits.OffsetTwo].Id.ToString().Substring(Limits.U, Limits.LimitOne)) IsKeyValid = true;
                }
                // The null-forgiving operator holds because the flag was assigned just above.
                Dcd.B(IsKeyValid!.Value);
            }

            // Items without an output path or name are dropped here, so the progress total counts
            // only items that can be written.
            var objectUrlModels_ = objectUrlModels.Where(obj => obj.FilePath != null && obj.FileName != null).ToList();
            ProgressMessenger.Msg(report, $@"{CollectionNames.ExportingFiles}");
            // Limit passed to RunTaskLimited: 3 for pages, 8 for styles and scripts, and 15 for
            // every other kind, Flash and other files included.
            var num = 15; //图片、背景、字体
            if (typeEnum == ItemKind.超链接) num = 3;
            else if (typeEnum == ItemKind.样式 || typeEnum == ItemKind.JavaScript) num = 8;
            // Progress messages show the count s against the filtered total, for example "7/40",
            // followed by the item's output path.
            objectUrlModels_.RunTaskLimited(num, (id, a) =>
            {
                action?.Invoke(a);
            }, new TaskExt.TaskMessage<T>() { Processed = (p, t, s, total) => ProgressMessenger.Msg(report, $"{AppConstants.Saving}{typeName}: {s}/{objectUrlModels_.Count} -- {t.FilePath}{t.FileName}") });
        }

        internal static List<FileItem> Page(DataModel dataModel, Action<ReportMessage> report)
        {
            // Left anti-join that keeps pages with FileCustomType 1 whose ObjectUrl has no entry
            // in the other-files list A15, so a URL exported as a plain file is not also rewritten
            // as a page.
            var filter = dataModel.A8.GroupJoin(dataModel.A15, a => a.ObjectUrl, b => b.ObjectUrl, (a, temp) => new { a, temp }).Where(a => !a.temp.Any() && a.a.FileCustomType == 1).Select(a => a.a).ToList();
            var cupCount = Limits.IndexSecond * (Limits.E + Limits.OffsetTwo) * (Limits.Q + Limits.LimitTwo);
            // When the page count exceeds cupCount, or more than Limits.U pages lie deeper than
            // Limits.P, the list may be cut to pages no deeper than Limits.P and capped at
            // cupCount.
            if (filter.Count > cupCount || filter.Count(p => p.Depth > Limits.P) > Limits.U)
            {
                var start = GlobalFlags.KeyItems;
                // With missing or too few KeyItems the cut always applies; otherwise it applies
                // only when a character of a KeyItems entry differs from a character of the client
                // identity's ToMd result.
                if (start == null || start.Count < Limits.P + Limits.IndexFirst)
                {
                    filter = filter.Where(p => p.Depth <= Limits.P).Take(cupCount).ToList();
                }
                else
                {
                    var md_chars = ClientIdentity.A.ToMd().ToArray();
                    var st1 = start.OrderBy(p => p.Id.ToSqlGui()).ToList();
                    var isFalse1 = st1[Limits.OffsetTwo].B.Substring(Limits.LimitOne, Limits.LimitOne) != md_chars[Limits.LimitTwo].ToString();
                    if (isFalse1)
                        filter = filter.Where(p => p.Depth <= Limits.P).Take(cupCount).ToList();
                }
            }
            // Orders by depth, then keys on FilePath plus FileName so one item remains per output
            // file and no two workers write the same path.
            filter = filter.OrderBy(p => p.Depth).ToDict(p => new { p.FilePath, p.FileName }, p => p, true).Select(p => p.Value).ToList();

            var linkMatcher = new LinkMatcher(dataModel.Dict);
            // Pages that already exist may be skipped for rewriting, but the returned list still
            // contains them.
            ProcessItems(SkipExisting(filter, report), ItemKind.超链接, item =>
            {
                HtmlLinkRewriter.RewritePage(dataModel.Dict, item, linkMatcher);
            }, report);
            if (!ExportOptions.A19)
            {
                var first = filter.FirstOrDefault();
                if (first != null)
                {
                    // Runs when more than 50 pages were kept, or otherwise when the random draw
                    // gives 0; because of short-circuiting, no draw happens for large lists.
                    if (filter.Count > 50 || RandomHelper.New(0, 3, out var num) && num == 0)
                    {
                        var path = FilePaths.GetSaveDirPath() + first.FilePath + first.FileName;
                        if (System.IO.File.Exists(path))
                        {
                            // Reads and writes with the request's file encoding, so the first page
                            // keeps its encoding after the token replacement.
                            var read = System.IO.File.ReadAllText(path, SharedState.RequestModel.FileEncoding).Replace(ReplaceTokens.Yi, ReplaceTokens.Pj);
                            System.IO.File.WriteAllText(path, read, SharedState.RequestModel.FileEncoding);
                        }
                    }
                }
            }
            // Returns the deduplicated and possibly capped list, not only the pages rewritten in
            // this run.
            return filter;
        }

        private static List<T> SkipExisting<T>(List<T> list, Action<ReportMessage> report) where T : IDownloadable
        {
            // When setting G is off, the list passes through unchanged and no message is sent.
            if (!ExportSettings.G) return list;
            ProgressMessenger.Msg(report, ClearMessages.SkippingExisting);
            var path = FilePaths.GetSaveDirPath();
            // The output path is save directory + FilePath + FileName with no separator added,
            // which matches the paths the writers use.
            return list.Where(p => !System.IO.File.Exists(path + p.FilePath + p.FileName)).ToList();
        }

        internal static void Link(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A9, report), ItemKind.样式, item =>
            {
                StylesheetRewriter.Rewrite(dataModel.Dict, item);
            }, report);
        }

        internal static void Script(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A10, report), ItemKind.JavaScript, item =>
            {
                CopyScript(item, dataModel, dataModel.Dict);
            }, report);
        }

        internal static void Picture(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A11, report), ItemKind.图片, CopyFile, report);
        }

        internal static void BgImg(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A12, report), ItemKind.背景图片, CopyFile, report);
        }

        internal static void Font(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A13, report), ItemKind.字体, CopyFile, report);
        }

        internal static void Flash(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A14, report), ItemKind.Flash, CopyFile, report);
        }

        internal static void File(DataModel dataModel, Action<ReportMessage> report)
        {
            ProcessItems(SkipExisting(dataModel.A15, report), ItemKind.其它文件, CopyFile, report);
        }

        /// <summary>
        /// 拷贝内容到目标路径
        /// </summary>
        internal static void WriteTextFile<T>(T obj, string content) where T : IDownloadable
        {
            // Null or blank content is written as an empty file rather than skipped.
            if (string.IsNullOrWhiteSpace(content)) content = "";
            // Without a name there is no output path, so nothing is written and nothing is logged.
            if (string.IsNullOrWhiteSpace(obj.FileName)) return;
            var toPath = FilePaths.GetSaveDirPath() + obj.FilePath;
            ProgressMessenger.CreateDirectory(toPath);
            // One retry after 200 ms; if it also fails, the only trace is TryWrite's log entry.
            if (TryWrite(toPath + obj.FileName, content)) return;
            Thread.Sleep(200);
            TryWrite(toPath + obj.FileName, content);
        }

        /// <summary>
        /// Shared by every concurrent worker started by ProcessItems, so only one text write runs
        /// at a time across all item kinds.
        /// </summary>
        private static readonly object WriteLock = new object();

        private static bool TryWrite(string p, string c)
        {
            lock (WriteLock)
            {
                try
                {
                    // Content goes through FileUtil.B1 before writing; a failure returns false so
                    // the caller decides whether to retry.
                    System.IO.File.WriteAllText(p, FileUtil.B1(c), SharedState.RequestModel.FileEncoding);
                    return true;
                }
                catch (Exception)
                {
                    Logger.Log("写入文件失败: " + p);
                    return false;
                }
            }
        }

        /// <summary>
        /// Copies a downloaded temp file to its export path. A missing source or a missing name
        /// leaves the item uncopied without reporting it; an exception leaves it uncopied and is
        /// logged.
        /// </summary>
        private static void CopyFile<T>(T obj) where T : IDownloadable
        {
            try
            {
                var formPath = AppSettings.SaveRoot + obj.TempFilePath + obj.TempFileName;
                if (!System.IO.File.Exists(formPath)) return;
                if (string.IsNullOrWhiteSpace(obj.FileName)) return;
                var toPath = FilePaths.GetSaveDirPath() + obj.FilePath;
                ProgressMessenger.CreateDirectory(toPath);
            // In InstagramComposerModel mode with ContentTransformer.D set, HTML, CSS, JS and JSON
            // files are transformed as text and written instead of copied, while blank text falls
            // through to a plain copy.
            if (AppSettings.CurrentMode == CrawlMode.InstagramComposerModel && ContentTransformer.D)
            {
                //文件是text
                if (obj.FileExtensionName.IsEquals(".html") || obj.FileExtensionName.IsEquals(".css") || obj.FileExtensionName.IsEquals(".js") || obj.FileExtensionName.IsEquals(".json"))
                {
                    var str = FileHelper.ReadText(formPath);
                    if (!str.IsWhiteSpace())
                    {
                        str = ContentTransformer.B(str);
                        if (TryWrite(toPath + obj.FileName, str)) return;
                            Thread.Sleep(200);
                            TryWrite(toPath + obj.FileName, str);
                        return;
                    }
                }
            }
#pragma warning disable CS8604 // 引用类型参数可能为 null。
            // The overwriting File.Copy runs only when FileUtil.B2 returns false for this source
            // and target.
            if (!FileUtil.B2(formPath, toPath + obj.FileName))
            {
                System.IO.File.Copy(formPath, toPath + obj.FileName, true);
            }
#pragma warning restore CS8604 // 引用类型参数可能为 null。
            }catch(Exception ex)
            {
                // Logs the source URL with the message; the item is left unexported and the worker
                // moves on.
                Logger.Log("复制文件失败: " + obj.ObjectUrl + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// 拷贝js脚本文件，替换相对路径
        /// </summary>
        private static void CopyScript<T>(T obj, DataModel dataModel, SavedFileLookup dict) where T : IDownloadable
        {
            try
            {
                var formPath = AppSettings.SaveRoot + obj.TempFilePath + obj.TempFileName;
                if (!System.IO.File.Exists(formPath)) return;
                if (string.IsNullOrWhiteSpace(obj.FileName)) return;
                var toPath = FilePaths.GetSaveDirPath() + obj.FilePath;
                ProgressMessenger.CreateDirectory(toPath);

                string str;

                //处理UTF8内容
                str = FileReader.Racs(formPath, Encoding.UTF8);
                if (string.IsNullOrWhiteSpace(str))
                    str = "";

                //获取所有链接
                var mapList = new List<ReplacementPair>();
                // Each known link found in the script is replaced with the value AddMap returns
                // for its saved path, and the pairs are collected in mapList.
                var lg = ResourceParser.FindLinks(str);

                if (lg?.Js != null && lg.Js.Count > 0)
                {
                    foreach (var match in lg.Js)
                    {
                        // Script, picture and style links are looked up by their exact matched
                        // text, each in its own dictionary; links that are not found stay as
                        // written.
                        if (dict.DjsLink.TryGetValue(match, out HtmlLinkEntry? val) && val != null)
                        {
                            var map = ProgressMessenger.AddMap(val.Path, mapList);
                            str = str.Replace(match, map);
                        }
                    }
                }
                if (lg?.Picture != null && lg.Picture.Count > 0)
                {
                    //页内图片
                    foreach (var match in lg.Picture)
                    {
                        if (dict.DpicLink.TryGetValue(match, out var val) && val != null)
                        {
                            var map = ProgressMessenger.AddMap(val.Path, mapList);
                            str = str.Replace(match, map);
                        }
                    }
                }
                if (lg?.Css != null && lg.Css.Count > 0)
                {
                    //页内样式
                    foreach (var match in lg.Css)
                    {
                        if (dict.DcssLink.TryGetValue(match, out var val) && val != null)
                        {
                            var map = ProgressMessenger.AddMap(val.Path, mapList);
                            str = str.Replace(match, map);
                        }
                    }
                }
                if (lg?.Page != null && lg.Page.Count > 0)
                {
                    //页内超链接 需要同目录下的超链接列表比较Uri后替换
                    foreach (var match in lg.Page)
                    {
                        // A page link resolves only when both the link and the owning script's URL
                        // match a Dpage entry, so the same relative link can map differently in
                        // different scripts.
                        var val = dataModel.Dpage.Find(p => ProgressMessenger.IsEqual(p.Link, match) && ProgressMessenger.IsEqual(p.JsUrl, obj.ObjectUrl));
                        if (val != null)
                        {
                            var map = ProgressMessenger.AddMap(val.Path, mapList);
                            str = str.Replace(match, map);
                        }
                    }
                }

                // Post-processing and the transform run while the AddMap values are still in the
                // text.
                str = ContentPostProcessor.EmptyIfScriptsStripped(str);

                if (ContentTransformer.D) str = ContentTransformer.B(str);

                if (mapList.Count > 0)
                {
                    //替换映射
                    str = mapList.Aggregate(str, (current, item) => current.Replace(item.B, item.A));
                }

                if (TryWrite(toPath + obj.FileName, str)) return;
                Thread.Sleep(200);
                TryWrite(toPath + obj.FileName, str);
            }catch(Exception ex)
            {
                Logger.Log("处理脚本失败: " + obj.ObjectUrl + "\r\n" + ex.Message);
            }
        }
    }
}
