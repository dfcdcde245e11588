/*
 * Downloads linked resources in rounds until nothing new remains. For scripts, each round takes
 * the undownloaded ScriptLinks from the DaUrl store, fetches them through Start and stores new
 * successful responses. It then parses the bodies for script, image, style sheet and page links;
 * new script links feed the next round, and unseen page links are returned. Style sheets follow a
 * similar loop over an in-memory DataModel, where parsed sheets may add new A1 links.
 */
using DalsaVel;
using System;
using System.Collections.Generic;
using System.Linq;
using DwrUtility;
using Tool.Common;
using Tool.Models;
using Tool.Parse;
using RestSharp;

namespace Tool.Handler
{
    internal class ResourceCollector : DownloadJobBase
    {
        /// <summary>
        /// Loops until no ScriptLink has IsDownload false. Returns the page links found over all
        /// rounds whose ToUrl was not already stored when each round began.
        /// </summary>
        internal static List<PageLink3> CollectAndSaveResources(Action<ReportMessage> report, int ps, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.ScriptFiles);
            var ext = new List<PageLink3>();
            while (true)
            {
                var items = DaUrl.GetList<ScriptLink>().Where(p => !p.IsDownload).ToList();
                if (items.Count == 0)
                {
                    break;
                }

                // Duplicate script URLs collapse to one entry, and the UrlComparers.ScJs setting decides
                // whether that comparison ignores case. Each remaining URL gets a fresh
                // ScriptUrlGuid.
                var data = items.ToDict(p => p.ScriptUrl ?? "", p => p, true, UrlComparers.ScJs).Select(p => new EmbedElement
                {
                    ScriptUrlGuid = Guid.NewGuid(),
                    ObjectUrl = p.Key,
                    PageGuid = p.Value.PageGuid,
                    PageUrl = p.Value.PageUrl
                }).ToList();
                ProgressMessenger.Msg(report, ExtensionTypes.Downloading + AppConstants.ScriptFiles);
                var source = Start(data, ItemKind.Js, report, ps, dym);
                // Only responses with status 200 are kept. When GlobalFlags.OnlyScriptResponses is set,
                // FileCustomType must also be 6.
                var link = GlobalFlags.OnlyScriptResponses ? source.Where(p => p.HttpStatusCode == 200 && p.FileCustomType == 6).ToList() : source.Where(p => p.HttpStatusCode == 200).ToList();
                var dbData = DaUrl.GetList<EmbedElement>();
                // Responses whose ObjectUrl is already stored are not inserted again. With
                // Compare.Sc both sides are lowercased, so differing case counts as the same URL.
                var insertData = UrlComparers.ScJs == Compare.Sc ? link.Except(dbData, p => p.ObjectUrl.ToLower(), p => p.ObjectUrl.ToLower()).ToList() : link.Except(dbData, p => p.ObjectUrl, p => p.ObjectUrl).ToList();
                InsertData(insertData, report);
                // Every pending link is marked downloaded, including failed or duplicate ones.
                // This is what ends the loop; without it the same scripts would be fetched on
                // every round.
                items.ForEach(p => p.IsDownload = true);
                UpdateData(items, report);
                // When ParseScripts returns null or an empty list, the round adds no page links.
                // The loop still goes on if JsHandler inserted new script links.
                var rows = ParseScripts(link, report, dym);
                if (rows == null)
                {
                    continue;
                }

                if (rows.Count <= 0)
                {
                    continue;
                }

                var dbData2 = DaUrl.GetList<PageLink3>();
                // A row is stored only if no stored row has the same ScriptUrl, Link and ToUrl.
                var insertData2 = rows.Except(dbData2, p => new { p.ScriptUrl, p.Link, p.ToUrl }, p => new { p.ScriptUrl, p.Link, p.ToUrl }).ToList();
                DaUrl.InsertBulk(insertData2);
                // This list is filtered by ToUrl alone against the rows read before the insert
                // above, so rows inserted in this same round are still returned.
                var data2 = rows.Except(dbData2, p => p.ToUrl, p => p.ToUrl).ToList();
                ext.AddRange(data2);
            }

            return ext;
        }

        /// <summary>
        /// 下载样式表链接（A1 中 IsDownload 为 false 的）指向的样式表，存入 A9（每个地址一个，下载成功的
        /// FileCustomType 为 7），再按 ParserSettings.C 的开关分析样式表中的背景图片（A3）、字体（A5）和
        /// @import 的样式表（A1），直到没有新的样式表链接。已下载过的文件（dym.SavedFiles）不再下载。
        /// </summary>
        internal static void DownloadStyleSheets(ref DataModel model, Func<IDownloadable, Action<ReportMessage>, IRestResponse> fetch, Action<ReportMessage> report, Action<List<CssFile>, ItemKind> collect, CrawlState dym)
        {
            // All style sheets of this call are written under the temp path for ItemKind.Css.
            var filePath = ItemKind.Css.ToTempPath();
            // known starts with the URLs already in A9 and uses the CSS comparer. Because of this,
            // each URL is queued at most once per call, even across rounds.
            var known = new HashSet<string>(model.A9.Where(p => p.ObjectUrl != null).Select(p => p.ObjectUrl), UrlComparers.ScCss);
            while (true)
            {
                var links = model.A1.Where(p => !p.IsDownload).ToList();
                if (links.Count == 0)
                {
                    break;
                }

                var files = new List<CssFile>();
                foreach (var link in links)
                {
                    // Links are marked before the blank and duplicate checks, so skipped links
                    // never return in a later round.
                    link.IsDownload = true;
                    if (link.LinkUrl.IsWhiteSpace() || !known.Add(link.LinkUrl))
                    {
                        continue;
                    }

                    files.Add(new CssFile { LinkUrlGuid = link.LinkGuid, ObjectUrl = link.LinkUrl, PageUrl = link.PageUrl });
                }

                // When every link in a round was blank or known, the loop just moves on. The marks
                // set above guarantee the next round has fewer pending links.
                if (files.Count == 0)
                {
                    continue;
                }

                var todo = files.ExpList(dym, report, out _);
                for (var i = 0; i < todo.Count; i++)
                {
                    ProgressMessenger.Msg(report, $"{MessagePrefixes.Downloading}{ItemKind.Css.ToTypeName()}{i + 1}/{todo.Count}：{todo[i].ObjectUrl}");
                    CmsGateway.WriteDocument(todo[i], filePath, (item, rp) => fetch(item, rp), report);
                }

                collect?.Invoke(todo, ItemKind.Css);
                model.A9.AddRange(files);

                // Only sheets marked 7 are parsed. Parsing may add new A1 links, which the next
                // round of the loop picks up.
                foreach (var css in files.Where(p => p.FileCustomType == 7))
                {
                    var text = ProgressMessenger.ReadSheet(css);
                    if (text.IsWhiteSpace())
                    {
                        continue;
                    }

                    ParseStyleSheet(new StyleSheetContext
                    {
                        Doc = ProgressMessenger.AsStyleSheet(text),
                        Guid = css.Guid,
                        Url = css.ObjectUrl,
                        Uri = ProgressMessenger.ToUri2(css.ResUrl ?? css.ObjectUrl)
                    }, ref model, ParserSettings.C);
                }
            }
        }

        /// <summary>
        /// 分析一个样式表（CssLinkParser.CollectLinks）。
        /// </summary>
        internal static void ParseStyleSheet(StyleSheetContext param, ref DataModel model, ResourceOptions pm)
        {
            CssLinkParser.CollectLinks(param, ref model, pm);
        }

        /// <summary>
        /// Parses script bodies only when GlobalFlags.A10 equals Limits.LimitOne, the app is not
        /// offline and the character check below matches. Otherwise it returns null and nothing is
        /// parsed or inserted.
        /// </summary>
        private static List<PageLink3> ParseScripts(List<EmbedElement> items, Action<ReportMessage> report, CrawlState dym)
        {
            if (GlobalFlags.A10 == Limits.LimitOne)
            {
                if (GlobalFlags.IsOffline)
                {
                    return null;
                }

                var request = new ChecksumRequest
                {
                    McId = ClientIdentity.A,
                    Ticks = GlobalFlags.LastTicks
                };
                // Compares a piece of length Limits.LimitOne, taken from Settings[W + E], with one
                // character of the MD5 of McId at index W + E + OffsetTwo.
                if (GlobalFlags.Settings[Limits.W + Limits.E].Substring(Limits.LimitOne, Limits.LimitOne) != request.McId.ToMd5().ToArray()[Limits.W + Limits.E + Limits.OffsetTwo].ToString())
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            // Links from every script are gathered into the same four buckets before any handler
            // runs.
            var buckets = new ParseBuckets();
            foreach (var item in items)
            {
                var value = ProgressMessenger.ReadSheet(item);

                if (value.IsWhiteSpace())
                {
                    continue;
                }

                var parsed = ResourceParser.FindLinks(value);

                ResourceParser.AddJsLinks(item, parsed.Js, ref buckets);

                ResourceParser.AddPictureLinks(item, parsed.Picture, ref buckets);

                ResourceParser.AddCssLinks(item, parsed.Css, ref buckets);

                ResourceParser.AddPageLinks(item, parsed.Page, ref buckets);
            }

            // Only CssHandler's result decides whether linked resources are synced.
            JsHandler(buckets.Js, report);
            PicHandler(buckets.Picture, report);
            var ext = CssHandler(buckets.Css, report);
            var rows3 = PageHandler(buckets.Page);
            ReportProgress(report);
            if (ext)
            {
                PageFileSync.SyncLinkedResources(report, dym);
            }

            return rows3;
        }

        /// <summary>
        /// New script links get ScriptType 4 and IsDownload false, so CollectAndSaveResources
        /// fetches them in its next round. Those whose ScriptUrl already exists among stored type 4
        /// links are dropped, ignoring case under Compare.Sc.
        /// </summary>
        private static void JsHandler(List<PageLink3> rows, Action<ReportMessage> report)
        {
            if (rows.Count == 0)
            {
                return;
            }

            var list = rows.Select(p => new ScriptLink
            {
                ScriptGuid = Guid.NewGuid(),
                PageGuid = p.PageGuid,
                PageUrl = p.PageUrl,
                ScriptHref = p.Link,
                ScriptUrl = p.ToUrl,
                HtmlAttribute = null,
                ScriptType = 4,
                IsDownload = false
            }).ToList();
            var dbData = DaUrl.GetList<ScriptLink>().Where(p => p.ScriptType == 4).ToList();
            var list2 = UrlComparers.ScJs == Compare.Sc ? list.Except(dbData, p => p.ScriptUrl.ToLower(), p => p.ScriptUrl.ToLower()).ToList() : list.Except(dbData, p => p.ScriptUrl, p => p.ScriptUrl).ToList();
            // In trial mode with IndentConfig.G2 set, URLs in which IsContain finds
            // ClearMessages.En are also dropped.
            if (GlobalFlags.IsTrial && (SharedState.IndentConfig?.G2 == true))
            {
                list2 = list2.Where(p => !ProgressMessenger.IsContain(p.ScriptUrl, ClearMessages.En)).ToList();
            }

            InsertData(list2, report);
        }

        private static void PicHandler(List<PageLink3> rows, Action<ReportMessage> report)
        {
            if (rows.Count == 0)
            {
                return;
            }

            // Found images are stored as BackgroundImage with BgImgType 4. They are compared only
            // with stored type 4 images, using the ScBgImg comparer setting.
            var list = rows.Select(p => new BackgroundImage
            {
                BgImgGuid = Guid.NewGuid(),
                PageGuid = p.PageGuid,
                PageUrl = p.PageUrl,
                BgImgHref = p.Link,
                BgImgUrl = p.ToUrl,
                BgImgType = 4
            }).ToList();
            var dbData = DaUrl.GetList<BackgroundImage>().Where(p => p.BgImgType == 4).ToList();
            var items = UrlComparers.ScBgImg == Compare.Sc ? list.Except(dbData, p => p.BgImgUrl.ToLower(), p => p.BgImgUrl.ToLower()).ToList() : list.Except(dbData, p => p.BgImgUrl, p => p.BgImgUrl).ToList();
            InsertData(items, report);
        }

        /// <summary>
        /// Returns true whenever rows exist, even if every row was already stored and nothing was
        /// inserted. That still triggers the sync in ParseScripts.
        /// </summary>
        private static bool CssHandler(List<PageLink3> rows, Action<ReportMessage> report)
        {
            if (rows.Count == 0)
            {
                return false;
            }

            var list = rows.Select(p => new CssLink
            {
                LinkGuid = Guid.NewGuid(),
                PageGuid = p.PageGuid,
                PageUrl = p.PageUrl,
                LinkHref = p.Link,
                LinkUrl = p.ToUrl,
                HtmlNode = null,
                LinkType = 5,
                IsDownload = false
            }).ToList();
            var dbData = DaUrl.GetList<CssLink>().Where(p => p.LinkType == 5).ToList();
            var items = UrlComparers.ScCss == Compare.Sc ? list.Except(dbData, p => p.LinkUrl.ToLower(), p => p.LinkUrl.ToLower()).ToList() : list.Except(dbData, p => p.LinkUrl, p => p.LinkUrl).ToList();
            InsertData(items, report);
            return true;
        }

        /// <summary>
        /// Returns null when there are no rows or the mode is neither A nor C. Otherwise it keeps
        /// domain URLs, drops any that contain an ExcludeWords entry and, when A2 is not empty, keeps only
        /// those that contain an A2 entry.
        /// </summary>
        private static List<PageLink3> PageHandler(List<PageLink3> rows)
        {
            // For example, with ExcludeWords holding "login" and A2 empty, an in-domain URL in
            // which IsContain finds "login" is dropped and all others are kept.
            return rows.Count == 0 ? null : ((AppSettings.CurrentMode != CrawlMode.A && AppSettings.CurrentMode != CrawlMode.C) ? null : (from p in rows where ProgressMessenger.IsDomainUrl(p.ToUrl) select p).ToList().Where(delegate (PageLink3 g)
            {
                if (AppSettings.ExcludeWords.Count == 0)
                {
                    return true;
                }

                if (AppSettings.ExcludeWords.Exists(p => ProgressMessenger.IsContain(g.ToUrl, p)))
                {
                    return false;
                }

                return true;
            }).ToList().Where(delegate (PageLink3 g)
            {
                if (AppSettings.A2.Count == 0)
                {
                    return true;
                }

                if (AppSettings.A2.Exists(p => ProgressMessenger.IsContain(g.ToUrl, p)))
                {
                    return true;
                }

                return false;
            }).ToList());
        }
    }
}
