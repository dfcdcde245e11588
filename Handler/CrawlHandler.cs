#region 引用命名空间

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Threading;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Parse;
using Tool.Service;
using DalsaVel;
using DwrUtility;
using RestSharp;
using JWT.Serializers;
using JWT;

#endregion

namespace Tool.Handler
{
    internal class CrawlHandler
    {
        #region 变量

        private static readonly TableDataAccess Da = new TableDataAccess();
        private static readonly MainDataAccessor DaMapper = new MainDataAccessor();

        #endregion

        #region 方法

        /// <summary>
        /// 开始下载时的事件报告（主窗体的调用形式）：起始网址和下载模式。
        /// </summary>
        internal void ReportStart(string url, int mode)
        {
            new ClientSyncService().ReportEventAsync(url, mode);
        }

        #region 采集

        /// <summary>
        ///     采集
        /// </summary>
        /// <param name="urls">要采集的Urls</param>
        /// <param name="report">报告</param>
        /// <param name="d">深度</param>
        /// <param name="dym">变量</param>
        internal static void RunCrawl(List<string> urls, Action<ReportMessage> report, int d, CrawlState dym)
        {
            #region 30005

            // In Collect mode this returns before any work when ParallelCount is above 1 and the
            // decoded check below does not allow it.
            if (AppSettings.CurrentMode == CrawlMode.Collect)
            {
                if (GlobalFlags.IsTrial)
                {
                    string[] keys = GlobalFlags.Settings;
                    var entity = GlobalFlags.KeyItems.OrderBy(p => p.Id.ToSqlGuid()).ToList();
                    string serial = entity[Limits.IndexFirst].A;
                    string data = keys[Limits.IndexSecond + Limits.OffsetTwo] + entity[Limits.IndexFirst].B;
                    // The token is taken from the first key item after ordering by Id as a SQL
                    // Guid. That ordering differs from plain Guid ordering, so changing it would
                    // pick a different item.
                    if (new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<ServerModel>(serial, data).Smt < Limits.IndexFirst && GlobalFlags.ParallelCount > 1)
                    {
                        return;
                    }
                }
                else if (GlobalFlags.ParallelCount > 1)
                {
                    return;
                }
            }

            #endregion

            #region 验证转换

            ProgressMessenger.Msg(report, Messages.StartMessage);

            #endregion

            #region 初始Temps

            var temps = new List<string>();
            // Structure and Assigned modes cap the start list at LimitTwo and other modes at
            // LimitOne. The full list is taken only when IsTrial is set and IsOffline is not.
            if (AppSettings.CurrentMode == CrawlMode.Structure || AppSettings.CurrentMode == CrawlMode.Assigned)
            {
                if (GlobalFlags.IsTrial && !GlobalFlags.IsOffline) temps.AddRange(urls);
                else temps.AddRange(urls.Take(Limits.LimitTwo));
            }
            else
            {
                if (GlobalFlags.IsTrial && !GlobalFlags.IsOffline) temps.AddRange(urls);
                else temps.AddRange(urls.Take(Limits.LimitOne));
            }

            #endregion

            #region 插入KnownResources

            var temp = Da.GetList<ResourceRecord>();
            // Start URLs already stored as records are removed, comparing case-insensitively. A
            // restart therefore does not insert them a second time.
            temps = temps.Except(temp, p => p.ToLower(), p => p.ObjectUrl?.ToLower()).ToList();
            var ms = new List<ResourceRecord>();
            temps.ForEach(u =>
            {
                if (PatternStripper.IsNormalizing)
                {
                    u = PatternStripper.Canonicalize(u);
                }
                ms.Add(AddUrl(u, d));
            });

            #endregion

            #region Rd

            LoadCaches(dym, report, ms);

            #endregion

            #region 获取总数

            int ps = Scheduler.GetTotalCount();

            #endregion

            #region Handler

            bool s;
            // The loop runs one batch per pass. It stops when the stop flag is set or when Handler
            // finds nothing pending.
            do
            {
                s = Handler(ps, report, dym);
            } while (!AppSettings.IsStopped && s);

            #endregion
        }

        /// <summary>
        /// 加载缓存
        /// </summary>
        /// <param name="dym"></param>
        /// <param name="report"></param>
        /// <param name="ms"></param>
        private static void LoadCaches(CrawlState dym, Action<ReportMessage> report, List<ResourceRecord> ms)
        {
            int n = 1;

            #region KnownResources

            if (dym.KnownResources == null)
            {
                ProgressMessenger.Msg(report, ClearMessages.LoadingDownloaded, n++);

                var lds = Da.GetList<ResourceRecord>();

                ProgressMessenger.Msg(report, ClearMessages.LoadingDownloaded, n++);

                dym.KnownResources = lds.ToDict(p =>
                {
                    string url = p.ObjectUrl.ToLowerUrl();
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    return url;
                }, p => p);
            }
            else
            {
                // KnownResources is already in memory, so only the new start records are added, under the
                // same lower-cased, normalized key as above. This Add throws on a key that is
                // already present; the start URLs were checked against stored records in RunCrawl
                // before reaching here.
                foreach (ResourceRecord m in ms)
                {
                    string url = m.ObjectUrl.ToLowerUrl();
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    dym.KnownResources.Add(url, m);
                }
            }

            #endregion

            #region SavedFiles

            if (dym.SavedFiles == null)
            {
                ProgressMessenger.Msg(report, ClearMessages.LoadingDownloaded, n++);

                var ts = DaMapper.GetList<TempFileInfo>();

                if (ts.Count > 0)
                {
                    var ds = new List<TempFileInfo>();

                    ts.ForBatch(2000, (ps, s, e) =>
                    {
                        ProgressMessenger.Msg(report, string.Format(FormatStrings.LoadingMapData, s, e, ts.Count));
                        foreach (TempFileInfo item in ps)
                        {
                            // Saved-file records whose file no longer exists under SaveRoot are
                            // dropped, so those URLs are not treated as already saved. The check
                            // is done in batches of 2000 so progress can be reported.
                            if (!File.Exists(AppSettings.SaveRoot + item.TempPathName + item.TempFileName))
                            {
                                ds.Add(item);
                            }
                        }
                    });

                    // Removal happens after the batch pass so the list is not changed while it is
                    // being walked.
                    foreach (TempFileInfo item in ds)
                    {
                        ts.Remove(item);
                    }
                }

                ProgressMessenger.Msg(report, ClearMessages.LoadingDownloaded, n++);

                dym.SavedFiles = ts.ToDict(p =>
                {
                    string url = p.Url.ToLowerUrl();
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    return url;
                }, p => p);
            }

            #endregion

            #region FailedUrls

            if (dym.FailedUrls == null)
            {
                ProgressMessenger.Msg(report, ClearMessages.LoadingDownloaded, n++);

                var eus = DaMapper.GetList<DownloadError>();

                ProgressMessenger.Msg(report, ClearMessages.LoadingDownloaded, n++);

                dym.FailedUrls = eus.ToDict(p =>
                {
                    string url = p.Url.ToLowerUrl();
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    return url;
                }, p => p);
            }

            #endregion
        }

        /// <summary>
        /// Handler
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="report"></param>
        /// <param name="dym"></param>
        /// <returns></returns>
        private static bool Handler(int ps, Action<ReportMessage> report, CrawlState dym)
        {
            int total;

            List<ResourceRecord> lists;

            if (AppSettings.CurrentMode == CrawlMode.Structure)
            {
                // Structure mode fetches only pending pages (type 1 or 4) at depth 0 or 1.
                lists = dym.KnownResources.Select(p => p.Value).Where(p =>
                    {
                        if (p.IsDown)
                        {
                            return false;
                        }

                        if (p.Depth > 1)
                        {
                            return false;
                        }

                        if (p.FileCustomType == 1)
                        {
                            return true;
                        }

                        if (p.FileCustomType == 4)
                        {
                            return true;
                        }

                        return false;
                    }).ToList();
            }
            else if (AppSettings.CurrentMode == CrawlMode.Assigned)
            {
                // Assigned mode fetches every pending item at depth 0 or 1, whatever its type.
                lists = dym.KnownResources.Select(p => p.Value).Where(p =>
                    {
                        if (p.IsDown)
                        {
                            return false;
                        }

                        if (p.Depth > 1)
                        {
                            return false;
                        }

                        return true;
                    }).ToList();
            }
            else
            {
                var list = dym.KnownResources.Select(p => p.Value).Where(p =>
                    {
                        if (p.IsDown)
                        {
                            return false;
                        }

                        if (p.FileCustomType == 1)
                        {
                            return true;
                        }

                        if (p.FileCustomType == 4)
                        {
                            return true;
                        }

                        return false;
                    }).OrderBy(p => p.Depth).ThenBy(t => t.CreateDate)
                    .ToList();

                // Pending pages whose URL is also in SavedFiles, the saved-file cache, go first, up to
                // 1000. Only when none match does the batch fall back to the first 200 pending
                // pages, taken by depth and then by creation date. Distinct drops repeats when one
                // record matches more than once.
                var joined = list.Join(dym.SavedFiles, p =>
                {
                    string url = p.ObjectUrl;
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    return url;
                }, p => p.Key, (p, q) => p).Distinct().Take(1000).ToList();

                // Handler returns false when this list is empty, and that false ends the loop in
                // RunCrawl.
                lists = joined.Count > 0 ? joined : list.Take(200).ToList();
            }

            if (lists.Count == 0)
            {
                ProgressMessenger.Msg(report, Messages.EmptyMessage);
                Thread.Sleep(1000);
                return false;
            }

            // Items already downloaded are counted first, so the progress numbers continue from
            // the existing total.
            total = dym.KnownResources.Count(p => p.Value.IsDown);

            const ItemKind fe = ItemKind.ToDocument;

            string filePath = ProgressMessenger.ToTempPath(fe);

            var ts = ProgressMessenger.ExpList(lists, dym, report, out var exTasks);
            var renderTotal = total + exTasks.Count;

            var exTItems = exTasks;

            // The extended flag doubles how many of these tasks run at once, from 10 to 20.
            int d = GlobalFlags.IsExtended ? 20 : 10;
            exTItems.RunTaskLimited(d, (id, item) =>
            {
                if (!StatusChecker.IsSuccessStatus(item.HttpStatusCode) && item.IsHtmlDocument())
                {
                    GetPageHyperLink(ref item, item.ReadHtmlSheet<ResourceRecord>());
                }
            }, new TaskExt.TaskMessage<ResourceRecord>
            {
                Start = () => { ProgressMessenger.Msg(report, string.Format(FormatStrings.ProcessingPages, total, renderTotal)); },
                Processed = (id, item, s, t) =>
                {
                    ProgressMessenger.Msg(report,
                        $"{Messages.ProcessedPrefix}{total + s}~{total + t}/{renderTotal}：{item.ObjectUrl}");
                }
            });

            // ps, the total from the Scheduler, sets how many pages are fetched in parallel.
            ts.RunTaskLimited(ps, (id, item) =>
            {
                CmsGateway.WriteDocument(item, filePath, FetchPage, report);
            }, new TaskExt.TaskMessage<ResourceRecord>
            {
                Start = () => { ProgressMessenger.Msg(report, string.Format(FormatStrings.DownloadingPages, renderTotal, dym.KnownResources.Count)); },
                Processed = (id, item, s, t) =>
                {
                    ProgressMessenger.Msg(report,
                        $"{Messages.DownloadPrefix}{renderTotal + s}~{renderTotal + t}/{dym.KnownResources.Count}：{item.ObjectUrl}");
                }
            });

            int al = ReadyGate.ValueOrFixed(GlobalFlags.DepthOption);
            int cl = ReadyGate.ValueOrRandom(GlobalFlags.ItemOption);
            QueueDiscoveredLinks(lists, dym, report, al, cl);

            ProgressMessenger.Msg(report, Messages.DoneMessage + "\r\n");
            return true;
        }

        /// <summary>
        /// 处理发现的链接
        /// </summary>
        /// <param name="lists"></param>
        /// <param name="dym"></param>
        /// <param name="report"></param>
        /// <param name="d"></param>
        /// <param name="n"></param>
        private static void QueueDiscoveredLinks(List<ResourceRecord> lists, CrawlState dym, Action<ReportMessage> report, int d, int n)
        {
            ProgressMessenger.Msg(report, Messages.ParsingMessage ?? "");

            var pageHyperLinks = new List<PageLink>();
            // Assigned mode fetches only the given URLs, so the links it finds are never queued.
            if (AppSettings.CurrentMode != CrawlMode.Assigned)
            {
                lists.ForEach(item =>
                {
                    if (item.PageHyperLinks != null)
                    {
                        pageHyperLinks.AddRange(item.PageHyperLinks);
                    }
                });
            }

            ProgressMessenger.Msg(report, Messages.CollectingMessage ?? "");

            // Links are grouped by their lower-cased target, so the same page linked from many
            // places is queued only once. It takes the shallowest depth it was seen at, and counts
            // as an iframe if any of its links was one.
            var urlDepths = pageHyperLinks.GroupBy(p => new
            {
                PageHyperLinkToUrl = p.PageHyperLinkToUrl.ToLowerUrl()
            }, (k, rs) =>
            {
                var us = rs.ToList();
                return new
                {
                    k.PageHyperLinkToUrl,
                    MinDepth = us.Min(p => p.Depth),
                    IsIframe = us.Exists(p => p.IsIframe)
                };
            }).Where(p =>
            {
                string url = p.PageHyperLinkToUrl;

                if (PatternStripper.IsNormalizing)
                {
                    url = PatternStripper.Normalize(p.PageHyperLinkToUrl);
                }

                // 是否已下载
                if (dym.KnownResources.ContainsKey(url))
                {
                    return false;
                }

                // 存在排除
                if (dym.FailedUrls.ContainsKey(url))
                {
                    return false;
                }

                return true;
            }).ToList();

            var temps = new List<ResourceRecord>();

            urlDepths.ForBatch(2000, (ps, s, t) =>
            {
                ProgressMessenger.Msg(report, string.Format("{0}：{1}~{2}/{3}", BatchLabels.BatchLabel, s, t, urlDepths.Count));

                foreach (var item in ps)
                {
                    var model = new ResourceRecord
                    {
                        PageGuid = Guid.NewGuid(),
                        ObjectUrl = item.PageHyperLinkToUrl.ToLowerUrl(),
                        CreateDate = DateTime.Now,
                        IsDown = false,
                        Depth = item.MinDepth,
                        FileCustomType = 0,
                        IsIframe = item.IsIframe
                    };

                    string url = model.ObjectUrl;
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    // A URL whose file was already saved reuses the stored type. The extension
                    // guess below only runs for URLs that are not in SavedFiles.
                    if (dym.SavedFiles.TryGetValue(url, out var fm))
                    {
                        model.ContentType = fm.ContentType;
                        model.FileCustomType = fm.FileCustomType;
                        model.FileExtensionName = fm.FileExtensionName;
                    }
                    else
                    {
                        if (model.FileCustomType == 0)
                        {
                            string extension = model.ObjectUrl.GetUrlExtension();

                            // A URL with no extension is queued as type 4, the same as an unknown
                            // extension, so SelectForRender still treats it as a page candidate.
                            if (extension.IsWhiteSpace())
                            {
                                model.ContentType = "";
                                model.FileCustomType = 4;
                                model.FileExtensionName = "";
                            }
                            else if (extension.IsEquals(FileExtensions.Html))
                            {
                                model.ContentType = Messages.HtmlLabel;
                                model.FileCustomType = 1;
                                model.FileExtensionName = FileExtensions.Html;
                            }
                            else if (AppSettings.DocumentExtensions.Contains(extension))
                            {
                                model.ContentType = ExtensionTypes.DocumentContentType;
                                model.FileCustomType = 2;
                                model.FileExtensionName = extension.ToLower();
                            }
                            else if (AppSettings.ImageExtensions.Contains(extension))
                            {
                                model.ContentType = Messages.OtherLabel;
                                model.FileCustomType = 3;
                                model.FileExtensionName = extension.ToLower();
                            }
                            else
                            {
                                model.ContentType = "";
                                model.FileCustomType = 4;
                                model.FileExtensionName = "";
                            }
                        }
                    }

                    temps.Add(model);
                }
            });

            var ts = temps.OrderBy(p => p.Depth).ToList();

            int m = 1;

            ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);
            // Only links picked by SelectForRender are expanded and added to KnownResources. Adding checks
            // the key first, so an expanded URL that is already known is skipped.
            var exItems = FileExclusion.RemoveExcluded(SelectForRender(dym.KnownResources.Select(p => p.Value).ToList(), d,
                n, ts));

            var task = new ResultBundle();
            if (exItems.Count > 0)
            {
                ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);
                task.NewUrls = exItems;

                ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);

                foreach (var item in exItems)
                {
                    string url = item.ObjectUrl;
                    if (PatternStripper.IsNormalizing)
                    {
                        url = PatternStripper.Normalize(url);
                    }

                    if (!dym.KnownResources.ContainsKey(url))
                    {
                        dym.KnownResources.Add(url, item);
                    }
                }
            }

            // Only Update mode keeps the page-to-link pairs, so they can be stored with the pages.
            if (AppSettings.CurrentMode == CrawlMode.Update)
            {
                ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);

                var et = new List<PageLinkRecord>();
                lists.ForEach(p =>
                {
                    if (p.PageHyperLinks != null && p.PageHyperLinks.Count > 0)
                    {
                        var thm = p.PageHyperLinks.Select(g => new PageLinkRecord
                        {
                            PageGuid = p.PageGuid,
                            HyperLink = g.PageHyperLink,
                            ToUrl = g.PageHyperLinkToUrl
                        }).ToList();

                        et.AddRange(thm);
                    }
                });

                ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);

                task.PageLinks = et;
            }

            if (lists.Count > 0)
            {
                ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);
                // Link lists are cleared only after they have been used above, to release memory
                // before the records are stored.
                lists.ForEach(p => p.PageHyperLinks = null);

                ProgressMessenger.Msg(report, string.Format("{0}{1}", Labels.ProgressLabel, dym.KnownResources.Count), m++);
                task.UpdatedUrls = lists;
            }

            RecordCollector.CollectRecords(lists, dym, report, ItemKind.ToDocument, m, task, true);
        }

        /// <summary>
        /// 获取页面
        /// </summary>
        /// <param name="item"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        private static IRestResponse FetchPage(ResourceRecord item, Action<ReportMessage> report)
        {
            // The expiry and start-time checks apply only when IsTrial is not set. Returning null
            // tells the caller that no response was fetched.
            if (!GlobalFlags.IsTrial)
            {
                // 结束采集
                if (GlobalFlags.ExpiryTime < DateTime.Now)
                {
                    return null;
                }

                // 采集停止
                if (DateTime.Now < Scheduler.StartTime)
                {
                    return null;
                }
            }

            var response = HttpService.FetchPage(item.ObjectUrl, report);
            if (!StatusChecker.IsSuccessStatus((int)response.StatusCode))
            {
                var type = response.GetFileType();

                if (type == FileTypeEnum.Html)
                {
                    item.ContentType = AppConstants.HtmlContentType;
                    item.FileCustomType = 1;
                    item.ResUrl = response.ResponseUri.ToString();

                    GetPageHyperLink(ref item, response.Content);
                }
                else if (type == FileTypeEnum.Image)
                {
                    item.ContentType = ExtensionTypes.DocumentContentType;
                    item.FileCustomType = 2;
                }
                else
                {
                    if (response.ContentType.IsContains(ExtensionTypes.TextContentType) || response.ContentType.IsContains(ExtensionTypes.XmlContentType))
                    {
                        item.ContentType = Messages.OtherLabel;
                    }
                    else
                    {
                        item.ContentType = response.ContentType;
                    }

                    item.FileCustomType = 3;
                }

                // Reading the extension from the response may throw. In that case the item falls
                // back to an empty extension rather than failing the fetch.
                try
                {
                    item.FileExtensionName = response.GetExtensionName() ?? "";
                }
                catch (Exception)
                {
                    item.FileExtensionName = "";
                }

                // Falls back to the requested URL when the response has no final URI.
                item.ResUrl = response.ResponseUri?.ToString() ?? item.ObjectUrl;
            }
            else
            {
                item.FileCustomType = 0;
                item.ContentType = "";
                item.FileExtensionName = "";
            }

            return response;
        }

        /// <summary>
        /// 获取超链接
        /// </summary>
        internal static void GetPageHyperLink(ref ResourceRecord item, string content)
        {
            // Links are parsed only when the item URL converts to a URI and the content parses as
            // HTML. Otherwise PageHyperLinks stays as it was.
            var r = item.ObjectUrl.ToUri2();
            if (r != null)
            {
                var doc = content.AsHtmlDocument();
                if (doc == null)
                {
                    return;
                }

                item.PageHyperLinks = HyperLinkParser.GetHyperLinkUrl(false, new HtmlParseContext
                {
                    Doc = doc,
                    Html = content,
                    Guid = item.PageGuid,
                    Url = item.ObjectUrl,
                    ResUri = item.ResUrl.ToBothUri(item.ObjectUrl)
                }, true, true, false);

                int depth = item.Depth + 1;
                foreach (PageLink ph in item.PageHyperLinks)
                {
                    // An iframe's content counts as part of the page that holds it, so it keeps
                    // the parent's depth. Ordinary links are one level deeper. Without this,
                    // iframes would be cut off by the depth limit one level early.
                    ph.Depth = ph.IsIframe ? item.Depth : depth;
                }
            }
        }

        /// <summary>
        /// 获取获取集合
        /// </summary>
        internal static List<ResourceRecord> SelectForRender(List<ResourceRecord> allLists, int d, int n, List<ResourceRecord> temp)
        {
            int count = allLists.Count(model =>
                model.FileCustomType == 1 || model.FileCustomType == 4);
            // ts starts as the number of free slots for pages: the limit n minus the pages (type 1
            // or 4) already known. For example, n = 500 with 480 known pages leaves 20 slots. If n
            // is already used up, ts is zero or negative and Take yields no pages unless iframes
            // raise it below.
            var ts = n - count;

            // Iframe candidates are ordered ahead of the rest, and then type 1 before type 4.
            // Candidates deeper than d are dropped unless they are iframes.
            List<ResourceRecord> listHml = temp.Where(p => p.FileCustomType == 1 || p.FileCustomType == 4).OrderByDescending(p => p.IsIframe)
                .ThenBy(p => p.FileCustomType)
                .Where(p => p.IsIframe || p.Depth <= d)
                .ToList();

            if (listHml.Count > ts)
            {
                int tct = listHml.Count(p => p.IsIframe);

                // Iframe links sort first and may push ts above the free slots, so every iframe
                // candidate is kept even over the limit. For example, with 3 slots and 5 iframe
                // links, all 5 iframe links are taken and no other pages are.
                if (tct > ts)
                {
                    ts = tct;
                }
            }

            var htmlTemp = listHml.Take(ts).ToList();

            // Documents (type 2) are always included. Type 3 files are included only when
            // IncludeCustomFiles is set, and neither kind counts against the page limit.
            var listBody = temp.Where(p =>
            {
                if (AppSettings.IncludeCustomFiles && p.FileCustomType == 3)
                {
                    return true;
                }

                return p.FileCustomType == 2;
            }).ToList();

            // Union removes any record that appears in both lists. Link lists are cleared so the
            // selected records do not carry them along.
            return htmlTemp.Union(listBody).Select(p =>
            {
                p.PageHyperLinks = null;
                return p;
            }).ToList();
        }

        /// <summary>
        /// 添加Url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="depth"></param>
        private static ResourceRecord AddUrl(string url, int depth)
        {
            // Assigned start URLs begin as type 4 with no extension. All other modes begin as type
            // 1 with the .html extension. Each record is inserted at once, so it is stored even if
            // the crawl stops early.
            switch (AppSettings.CurrentMode)
            {
                case CrawlMode.Assigned:
                    {
                        var pageGuid = Guid.NewGuid();
                        var plan = new ResourceRecord
                        {
                            PageGuid = pageGuid,
                            ObjectUrl = url,
                            CreateDate = DateTime.Now,
                            TempFilePath = ProgressMessenger.ToTempPath(ItemKind.ToDocument),
                            TempFileName = pageGuid.ToString(),
                            IsDown = false,
                            ContentType = null,
                            HttpStatusCode = 0,
                            Depth = depth,
                            FileCustomType = 4,
                            FileExtensionName = ""
                        };

                        Da.Insert(plan);
                        return plan;
                    }
                default:
                    {
                        var pageGuid = Guid.NewGuid();
                        var plan = new ResourceRecord
                        {
                            PageGuid = pageGuid,
                            ObjectUrl = url,
                            CreateDate = DateTime.Now,
                            TempFilePath = ProgressMessenger.ToTempPath(ItemKind.ToDocument),
                            TempFileName = pageGuid.ToString(),
                            IsDown = false,
                            ContentType = null,
                            HttpStatusCode = 0,
                            Depth = depth,
                            FileCustomType = 1,
                            FileExtensionName = FileExtensions.Html
                        };

                        Da.Insert(plan);
                        return plan;
                    }
            }
        }

        #endregion

        #endregion
    }
}
