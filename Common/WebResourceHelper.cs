/*
 * Helpers for a tool that downloads web resources. DownloadResource saves each fetched response
 * under a GUID file name and sets its extension and type code. GroupDuplicateFiles then finds
 * resources that would land on the same lowercase path with different MD5 values.
 * AssignUniqueFileNames renames all but one content group per path. GroupDuplicateFiles must run
 * first, since it builds both the groups and the set of taken paths that the renaming extends.
 * Other routines parse search result pages, derive a domain from a URL, batch URL lists, build
 * text or HTML summaries, filter images, and read or write settings and static fields.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DalsaVel;
using DwrUtility;
using DwrUtility.Randoms;
using HtmlAgilityPack;
using MassTransit;
using RestSharp;
using Tool.Models;

namespace Tool.Common
{
    /// <summary>
    /// Stateless static helpers; the only shared state is the two read-only lists built once from
    /// resource text and the AppState, config and file-system values the methods read.
    /// </summary>
    internal class WebResourceHelper
    {
        #region 另名

        /// <summary>
        /// Each member in this region forwards its arguments unchanged to the named method below,
        /// so behaviour and rules are those of the target.
        /// </summary>
        internal static object A(string assemblyName, string className, string fieldName) => GetStaticFieldValue(assemblyName, className, fieldName);

        internal static bool B(string assemblyName, string className, string fieldName, object value) => SetStaticFieldValue(assemblyName, className, fieldName, value);

        internal static void WriteDocument<T>(T item, string filePath, Func<T, Action<ProgressInfo>, IRestResponse> func, Action<ProgressInfo> report) where T : class, IResource => DownloadResource(item, filePath, func, report);

        internal static List<Dictionary<string, List<T>>> Gd<T>(List<T> lists, out HashSet<string> paths) where T : class, IResource, new() => GroupDuplicateFiles(lists, out paths);

        internal static List<T> Rn<T>(List<Dictionary<string, List<T>>> items, HashSet<string> ps, Action<ProgressInfo> report, string typeName) where T : class, IResource, new() => AssignUniqueFileNames(items, ps, report, typeName);

        internal static LanguagePair Btz(TranslationDirection lg) => GetLanguagePair(lg);

        internal static string Ghs(string u) => GetDomainName(u);

        internal static bool Cdi() => TimeWindowGuard.IsAllowed();

        internal static string Gcv(string key) => GetConfigValue(key);

        internal static void Cas(string key, string value) => SetConfigValue(key, value);

        /// <summary>
        /// links is passed on as an out argument, so whatever the caller's list held is replaced,
        /// not appended to.
        /// </summary>
        internal static List<KeyValue<int, string>> Rpg(string c, ref List<string> links, int pn, Action<string> msg) => ParseSearchPage(c, out links, pn, msg);

        #endregion

        /// <summary>
        /// Walks the tree depth first, files before subfolders, and stops at the first file whose
        /// extension matches EncodedStrings.UkText, the same extension DownloadResource gives HTML
        /// responses. A blank or missing folder yields false rather than an exception.
        /// </summary>
        internal static bool DirectoryContainsExtension(string dir)
        {
            if (dir.IsWhiteSpace()) return false;
            if (!Directory.Exists(dir)) return false;
            var fs = Directory.GetFiles(dir);
            if (fs.Length > 0)
                foreach (var file in fs)
                {
                    if (Path.GetExtension(file).IsEqual(EncodedStrings.UkText)) return true;
                }

            var ds = Directory.GetDirectories(dir);
            if (ds.Length > 0)
                foreach (var childDir in ds)
                {
                    if (DirectoryContainsExtension(childDir)) return true;
                }

            return false;
        }

        /// <summary>
        /// Built once and reused by StripCss; every match is removed, not replaced.
        /// </summary>
        private static readonly Regex RegCss = new Regex(TextResources.LazyText080, ComparerConstants.IgnoreCaseSingleLineOptions);

        /// <summary>
        /// Split on '|' with empty entries dropped. The order matters, because MatchTopLevelDomain
        /// returns on the first suffix that passes its checks.
        /// </summary>
        private static readonly List<string> TopLevelDomains = HtmlSnippets.TopLevelDomains.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>
        /// Each item is one path's content groups from GroupDuplicateFiles, keyed by MD5. The first
        /// group enumerated keeps its original name, and every later group gets the next name from
        /// GenerateUniqueNames. For example, three groups at "img/logo.png", with "img/logo1.png"
        /// free, come out as logo, logo1 and logo2. Only resources in these groups are returned,
        /// and each new name is also added to ps.
        /// </summary>
        internal static List<T> AssignUniqueFileNames<T>(List<Dictionary<string, List<T>>> items, HashSet<string> ps, Action<ProgressInfo> report, string typeName)
            where T : class, IResource, new()
        {
            int num = 0;
            List<T> result = new List<T>();
            foreach (var item in items)
            {
                num++;
                // Progress counts whole path groups, for example "3/10", not single resources.
                report.Msg($"{FileNamingTexts.GeneratingText}{typeName}{FileNamingTexts.FileNameWord}: {num}/{items.Count}");
                bool fg = false;
                List<string> newNames = null;
                int jNum = 0;
                foreach (var key in item.Keys)
                {
                    if (fg)
                    {
                        string fn;
                        var ls = item[key];
                        // Skips an empty group and stops handing out names once the generated list
                        // is used up, so a group past that point stays out of the result.
                        if (ls != null && ls.Count > 0 && newNames.Count > jNum)
                        {
                            fn = newNames[jNum];
                            jNum++;
                            ls.ForEach(p => p.FileName = fn);
                            result.AddRange(ls);
                        }
                    }
                    else
                    {
                        var models = item[key];
                        var model = models[0];
                        ps.Add(model.FilePath + model.FileName + model.FileExtensionName);
                        newNames = GenerateUniqueNames(ref ps, model.FileName, model.FilePath, model.FileExtensionName, item.Keys.Count - 1);
                        // Breaking here, before AddRange, leaves every resource of this path out
                        // of the result.
                        if (newNames == null)
                            break;
                        if (newNames.Count == 0)
                            break;
                        fg = true;
                        result.AddRange(models);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns num names built from n, each checked against ps in lowercase and added to it, so
        /// later calls and later names in this call see them as taken. The counter fdx is shared
        /// across the names, so numbering continues. With "logo" taken, the first name is "logo1"
        /// and the next "logo2". Suffixes 1 to 99 are tried; after that every attempt becomes a
        /// random 10-character name, or a GUID prefix when RandomBiz returns null.
        /// </summary>
        internal static List<string> GenerateUniqueNames(ref HashSet<string> ps, string n, string p, string ext, int num)
        {
            int fdx = 1;
            List<string> result = new List<string>();
            while (result.Count < num)
            {
                string x = n;
                while (ps.Contains((p + x + ext).ToLower()))
                {
                    x = n + fdx;
                    fdx++;
                    if (fdx > 100)
                    {
                        var _m = new RandomBiz(10).GetNew();
                        if (_m == null)
                        {
                            _m = Guid.NewGuid().ToString("N").Substring(0, 10);
                        }

                        x = _m;
                    }
                }

                ps.Add((p + x + ext).ToLower());
                result.Add(x);
            }

            return result;
        }

        /// <summary>
        /// Items that are null or lack a path, name or MD5 are skipped. The key is the lowercased
        /// path, name and extension, and within a key items are bucketed by MD5. Equal content at
        /// one path therefore counts once. For example, two entries for "a.png" with MD5 X and one
        /// with MD5 Y give one returned group with two buckets.
        /// </summary>
        internal static List<Dictionary<string, List<T>>> GroupDuplicateFiles<T>(List<T> lists, out HashSet<string> paths)
            where T : class, IResource, new()
        {
            var dic = new Dictionary<string, Dictionary<string, List<T>>>();
            foreach (var tcse in lists)
            {
                if (tcse == null)
                    continue;
                if (tcse.FilePath == null || tcse.FileName == null || tcse.Md5Value == null)
                    continue;
                var key = (tcse.FilePath + tcse.FileName + tcse.FileExtensionName).ToLower();
                if (dic.TryGetValue(key, out var mt))
                {
                    if (mt.TryGetValue(tcse.Md5Value, out var ts))
                    {
                        ts.Add(tcse);
                    }
                    else
                    {
                        mt.Add(tcse.Md5Value, new List<T>() { tcse });
                    }
                }
                else
                {
                    dic.Add(key, new Dictionary<string, List<T>>() { { tcse.Md5Value, new List<T>() { tcse } } });
                }
            }

            // paths gets every key, including paths with only one content, so renaming will not
            // reuse any existing path.
            paths = new HashSet<string>();
            foreach (var kv in dic)
            {
                paths.Add(kv.Key);
            }

            // Only paths holding more than one distinct MD5 need renaming, so single-content paths
            // are left out.
            return
                 dic
                     .Where(p => p.Value.Count > 1)
                     .Select(m => m.Value)
                     .ToList()
                 ;
        }

        /// <summary>
        /// Calls func to fetch the item and writes the body only when it is non-empty and the
        /// status code is not in AllowedIdSet. The file is saved as the item's GUID under
        /// AppState.BaseFolder plus filePath. The extension comes from the URL, or from the
        /// response when the URL has none, and the detected type may then override it.
        /// FileCustomType codes set here: 1 HTML, 2 JSON or image, 6 script, 7 style, 8 font, 9
        /// icon, 3 named by Content-Disposition, 0 otherwise.
        /// </summary>
        internal static void DownloadResource<T>(T item, string filePath, Func<T, Action<ProgressInfo>, IRestResponse> func, Action<ProgressInfo> report)
            where T : class, IResource
        {
            // Set before the fetch, so the item counts as attempted even when nothing is saved.
            item.IsDown = true;
            var result = func(item, report);
            if (result?.RawBytes != null && result.RawBytes.Length != 0 && !AllowedIdSet.IsAllowed((int)result.StatusCode))
            {
                item.TempFilePath = filePath;
                item.TempFileName = item.Guid.ToString();
                item.HttpStatusCode = (int)result.StatusCode;
                item.ContentType = result.ContentType;

                var extension = item.ObjectUrl.GetUrlExtension();
                item.FileExtensionName = extension.IsWhiteSpace() ? result.GetExtensionName() : extension;

                var tp = result.GetFileType();
                switch (tp)
                {
                    case FileTypeEnum.Html:
                        item.FileExtensionName = EncodedStrings.UkText;
                        item.FileCustomType = 1;
                        break;
                    case FileTypeEnum.Json:
                    case FileTypeEnum.Image:
                        item.FileCustomType = 2;
                        break;
                    case FileTypeEnum.Js:
                        item.FileExtensionName = FileNamingTexts.ScriptExtension;
                        item.FileCustomType = 6;
                        break;
                    case FileTypeEnum.Css:
                        item.FileExtensionName = FileNamingTexts.StyleExtension;
                        item.FileCustomType = 7;
                        break;
                    case FileTypeEnum.Font:
                        item.FileCustomType = 8;
                        break;
                    case FileTypeEnum.Icon:
                        item.FileExtensionName = TextDictionary.ConstantText79;
                        item.FileCustomType = 9;
                        break;
                    default:
                        // For other types a Content-Disposition file name decides the extension.
                        // Without that header, a type code above zero already on the item is kept.
                        var conDis = result.GetFileNameByHeaderContentDisposition();
                        if (!conDis.IsWhiteSpace())
                        {
                            var efn = FileHelper.GetFileExtension(conDis);
                            if (efn != null)
                            {
                                item.FileExtensionName = efn;
                                item.FileCustomType = 3;
                                item.FileHeaderName = conDis;
                            }
                            else
                            {
                                item.FileCustomType = 0;
                            }
                        }
                        else if (item.FileCustomType <= 0)
                        {
                            item.FileCustomType = 0;
                        }

                        break;
                }

                // CreateDirByFilePath gives a path or null; nothing is written on null.
                var wp = (AppState.BaseFolder + item.TempFilePath + item.TempFileName).CreateDirByFilePath();
                if (wp != null) File.WriteAllBytes(wp, result.RawBytes);
            }
        }

        /// <summary>
        /// Returns null when the end is before the start. The span in milliseconds times 10000
        /// gives ticks, placed on a DateTime counted from day 1. For 26 hours, Day is 2, so
        /// ConstantText41 is formatted with 1 whole day. Spans under a day keep Day 1 and use
        /// UnderOneDayFormat.
        /// </summary>
        internal static string FormatElapsedTime(DateTime bt, DateTime et)
        {
            if (et < bt) return null;
            var ts = new DateTime((long)((et - bt).TotalMilliseconds * 10000));
            return ts.ToString(ts.Day > 1 ? string.Format(TextDictionary.ConstantText41, ts.Day - 1) : TimeFormats.UnderOneDayFormat);
        }

        /// <summary>
        /// Removes every RegCss match, then trims spaces, tabs, CR and LF from both ends.
        /// </summary>
        internal static string StripCss(string s)
        {
            return RegCss.Replace(s, "").Trim(' ', '\t', '\r', '\n');
        }

        /// <summary>
        /// Reads the LanguagePairAttribute on the enum value. If the value has none, the pair falls
        /// back to "en" to "zh".
        /// </summary>
        internal static LanguagePair GetLanguagePair(TranslationDirection lg)
        {
            var val = EnumHelper.GetCustomAttributeValue<TranslationDirection, LanguagePairAttribute>((int)lg);
            var tzh = new LanguagePair();
            if (val != null)
            {
                tzh.A = val.From;
                tzh.B = val.To;
            }
            else
            {
                tzh.A = "en";
                tzh.B = "zh";
            }

            return tzh;
        }

        /// <summary>
        /// Decides whether the last occurrence of ext in s ends a file reference for element kind
        /// e. hh is the text before ext and gg the text after it. For "a/b.css?v=1" with ".css", hh
        /// is "a/b" and gg is "?v=1", so the result is true. For "/.css" it is false, since ext
        /// directly follows a slash.
        /// </summary>
        internal static bool IsLinkBoundaryValid(string s, string ext, ElementKind e)
        {
            // s must be longer than ext, so ext alone never counts.
            if (s.Length <= ext.Length) return false;
            var dx = s.LastIndexOf(ext, StringComparison.OrdinalIgnoreCase);
            if (dx == -1) return false;
            var hh = s.Substring(0, dx);
            var gg = s.Substring(dx + ext.Length, s.Length - dx - ext.Length);
            // An image reference whose remainder ends in '/' is accepted before any other check.
            if (e == ElementKind.Img && gg.LastOrDefault() == '/') return true;
            if (hh == "") return false;
            var hs = hh.LastOrDefault();
            if (hs == '\0') return false;
            if (hs == '/' || hs == '\\') return false;
            if (e == ElementKind.Img)
            {
                // Image paths whose segment from RightToLeftIndexOfChar holds a comma are
                // rejected.
                if (hh.RightToLeftIndexOfChar(new[] { '/' }, out var imgStr, true) && imgStr.Contains(','))
                {
                    return false;
                }
            }
            else if (e == ElementKind.StyleCss)
            {
                // For style references, the segment from RightToLeftIndexOfChar is rejected when
                // it holds characters or operators such as ',', ':', '{', '[', "+=", "&&" or "==".
                // The literal "t=v.css" is also refused.
                if (hh.RightToLeftIndexOfChar(new[] { '/' }, out var css, true))
                {
                    if (css.Contains(',') || css.Contains(':') || css.Contains(':') || css.Contains('{') || css.Contains('['))
                        return false;
                    if (css.Contains("+=") || css.Contains("&&") || css.Contains("=="))
                        return false;
                    if (s == "t=v.css")
                        return false;
                }
            }

            // For anchors and link elements, a '?' before ext means ext sits inside a query, and
            // that is accepted whatever follows.
            if (e == ElementKind.A || e == ElementKind.Link)
            {
                if (hh.Contains('?'))
                {
                    return true;
                }
            }

            // After ext only the end of the text, a '?' or a '\\' is accepted, so "x.cssfoo"
            // fails.
            if (gg == "") return true;
            var kk = gg.FirstOrDefault();
            if (kk == '?') return true;
            if (kk == '\\') return true;
            return false;
        }

        /// <summary>
        /// Replaces the CRLF-delimited line containing position start with newText and keeps both
        /// line breaks. Only "\r\n" counts as a boundary; a lone '\n' does not. For
        /// "ab\r\ncd\r\nef" with start 5, the line start is 4 and the end is 6 (the next '\r'),
        /// giving "ab\r\n" + newText + "\r\nef". With no later CRLF, end becomes the text length.
        /// </summary>
        internal static string ReplaceLineAt(string text, int start, string newText)
        {
            int start1 = 0, end = start;
            for (var q = start; q >= 0; q--)
            {
                if (q - 1 >= 0 && text[q - 1] == '\r' && text[q] == '\n')
                {
                    start1 = q + 1;
                    break;
                }
            }

            var ht = start1 > 0 ? text.Substring(0, start1) : "";

            for (int j = start; j < text.Length; j++)
            {
                if (j + 1 <= text.Length)
                {
                    if (text[j] == '\r' && j + 1 < text.Length && text[j + 1] == '\n')
                    {
                        end = j;
                        break;
                    }

                    if (j + 1 == text.Length)
                    {
                        end = j + 1;
                        break;
                    }
                }
            }

            var th = text.Length - end > 0 ? text.Substring(end, text.Length - end) : "";
            return ht + newText + th;
        }

        /// <summary>
        /// Uses the same backward CRLF scan as ReplaceLineAt and returns the text from the line
        /// start up to, but not including, start. For "ab\r\ncd" with start 5 it returns "c".
        /// </summary>
        internal static string GetLinePrefix(string text, int start)
        {
            int start1 = 0;
            for (var q = start; q >= 0; q--)
            {
                if (q - 1 >= 0 && text[q - 1] == '\r' && text[q] == '\n')
                {
                    start1 = q + 1;
                    break;
                }
            }

            return text.Substring(start1, start - start1); //key
        }

        /// <summary>
        /// An empty list, or one failed result, gives the failure text. One success gives the done
        /// text plus its folder, and ps gets the folder and, if present, the DecodedText05 file
        /// inside it. Two or more results always write the HTML report, UTF-8 without a BOM, to
        /// PathHelper.FullPath and pass that file to ps, whatever the success count.
        /// DoneAndLocationTexts must hold at least two '|'-separated parts.
        /// </summary>
        internal static string BuildResultSummary(string title, List<Res> list, Action<string> ps)
        {
            string str;
            int num = list.Count(p => p.IsSuccess);
            if (list.Count == 0)
            {
                str = UrlAndFolderNames.DownloadFailedText;
            }
            else if (list.Count == 1)
            {
                if (num == 1)
                {
                    var tt = DownloadTexts.DoneAndLocationTexts.Split('|');
                    var d = list[0].Dir;
                    str = tt[0] + Environment.NewLine + tt[1] + d;
                    if (Directory.Exists(d))
                    {
                        ps.Invoke(d);
                        var f = d + "/" + ResourceStrings.DecodedText05;
                        if (File.Exists(f)) ps.Invoke(f);
                    }
                }
                else
                {
                    str = UrlAndFolderNames.DownloadFailedText;
                }
            }
            else
            {
                var tt = DownloadTexts.DoneAndLocationTexts.Split('|');
                str = tt[0] + Environment.NewLine + tt[1] + PathHelper.BasePath;
                var fn = PathHelper.FullPath;
                System.IO.File.WriteAllText(fn, BuildHtmlReport(title, list), new UTF8Encoding(false));
                if (File.Exists(fn)) ps.Invoke(fn);
            }

            return str;
        }

        /// <summary>
        /// Builds one table row per result, numbered from 1. Failed rows get the failure class and
        /// no folder link. A successful row links to the index file when it exists, or else to the
        /// folder. The rows, the title and a succeeded and failed count are put into the report
        /// template.
        /// </summary>
        internal static string BuildHtmlReport(string title, List<Res> list)
        {
            var str = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                var rs = list[i];
                var urltt = string.Join(HtmlSnippets.LineBreak, rs.SiteUrls.Select(p => HtmlSnippets.LinkStart + p + HtmlSnippets.LinkTextStart + p + HtmlSnippets.LinkEnd).ToList());
                var drx = File.Exists(rs.Dir + HtmlSnippets.IndexFile) ? rs.Dir + HtmlSnippets.IndexFile : rs.Dir;
                var dr = string.Empty;
                if (rs.IsSuccess)
                {
                    dr = HtmlSnippets.FolderStart + rs.Dir + HtmlSnippets.FolderLinkStart + drx + HtmlSnippets.OpenLinkEnd;
                }

                // In this custom date format, '/' is replaced by the current culture's date
                // separator.
                str.Append(HtmlSnippets.RowStart + (rs.IsSuccess ? "" : HtmlSnippets.FailClass) + HtmlSnippets.FirstCellStart + (i + 1) + HtmlSnippets.AfterNumberCell + urltt + HtmlSnippets.AfterUrlCell + dr + HtmlSnippets.AfterFolderCell + (rs.IsSuccess ? HtmlSnippets.SuccessText : HtmlSnippets.FailureText) + HtmlSnippets.AfterResultCell + (rs.Reason) + HtmlSnippets.AfterReasonCell + string.Format("{0:yyyy/MM/dd HH:mm:ss}", rs.CreateDate) + HtmlSnippets.RowEnd);
            }

            return HtmlSnippets.ReportTemplate.Replace(HtmlSnippets.TitlePlaceholder, title).Replace(HtmlSnippets.RowsPlaceholder, str.ToString())
                .Replace(HtmlSnippets.SummaryPlaceholder, HtmlSnippets.SummarySucceeded + list.Count(p => p.IsSuccess) + HtmlSnippets.SummaryFailed + (list.Count - list.Count(p => p.IsSuccess)) + HtmlSnippets.SummaryEnd);
        }

        /// <summary>
        /// A missing or blank path fails. Each filter runs only when its AppState array holds
        /// exactly two values, minimum then maximum, so an unset range means no limit.
        /// </summary>
        internal static bool Img(string p)
        {
            if (p.IsWhiteSpace() || !File.Exists(p)) return false;
            if (AppState.SizesKb.Length == 2)
            {
                if (!ImgSize(p, AppState.SizesKb[0], AppState.SizesKb[1])) return false;
            }

            if (AppState.Widths.Length == 2 && AppState.Heights.Length == 2)
            {
                if (!ImgWh(p, AppState.Widths[0], AppState.Widths[1], AppState.Heights[0], AppState.Heights[1])) return false;
            }

            return true;
        }

        /// <summary>
        /// Size in whole KB by integer division, so 1535 bytes counts as 1 KB. Both bounds are
        /// inclusive. If the length cannot be read, the file passes.
        /// </summary>
        internal static bool ImgSize(string p, int min, int max)
        {
            try
            {
                int imgSize = (int)new FileInfo(p).Length / 1024;
                return imgSize >= min && imgSize <= max;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Loads the image only to read its size and disposes it before comparing. All four bounds
        /// are inclusive, and a file that cannot be loaded as a bitmap passes.
        /// </summary>
        internal static bool ImgWh(string p, int minWidth, int maxWidth, int minHeight, int maxHeight)
        {
            try
            {
                var bitmap = new Bitmap(p);
                int width = bitmap.Width;
                int height = bitmap.Height;
                bitmap.Dispose();
                if (width < minWidth)
                    return false;
                if (width > maxWidth)
                    return false;
                if (height < minHeight)
                    return false;
                if (height > maxHeight)
                    return false;
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns 0 when either value is zero, which also avoids dividing by zero. The decimal
        /// quotient is rounded by Convert.ToInt32 to the nearest whole number with ties to even, so
        /// 1 of 8 gives 12 and 3 of 8 gives 38.
        /// </summary>
        internal static int CalculatePercent(int v, int total)
        {
            if (v == 0 || total == 0) return 0;
            return
                    Convert.ToInt32(
                        v * 100m
                        /
                        total
                    )
                ;
        }

        /// <summary>
        /// Merged mode puts every URL in one batch. Domain mode makes one batch per exact host, so
        /// "a.x.com" and "b.x.com" are kept apart. One-by-one mode makes a batch per URL. Any other
        /// mode name gives an empty list.
        /// </summary>
        internal static List<UrlBatch> GetBatchUrls(List<string> urls, string batType)
        {
            List<UrlBatch> batUrls = new List<UrlBatch>();
            if (batType.IsEquals(BatchModeTexts.MergedDownload))
            {
                batUrls.Add(new UrlBatch() { Urls = urls });
            }
            else if (batType.IsEquals(BatchModeTexts.GroupByDomain))
            {
                // new Uri throws on a relative or malformed URL, which aborts the whole grouping.
                var res = urls.Select(p => new KeyValue()
                {
                    Key = p,
                    Value = new Uri(p).Host, //顾全子域名
                }).ToList();
                var groups = res.GroupBy(p => p.Value, (k, q) => new { k = k, q = q });
                var omi = groups.Select(m => new UrlBatch() { Urls = m.q.Select(g => g.Key).ToList() }).ToList();
                batUrls.AddRange(omi);
            }
            else if (batType.IsEquals(BatchModeTexts.OneByOne))
            {
                var omi = urls.Select(m => new UrlBatch() { Urls = new List<string>() { m } }).ToList();
                batUrls.AddRange(omi);
            }

            return batUrls;
        }

        /// <summary>
        /// A missing key reads as an empty string, never null.
        /// </summary>
        internal static string GetConfigValue(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        /// <summary>
        /// Opens the entry assembly's own config file and writes to the appSettings section named
        /// by DecodedText01. It removes the key, then adds it, so an existing key is replaced and a
        /// new one is created, and then saves to disk.
        /// </summary>
        internal static void SetConfigValue(string key, string value)
        {
            var x = ConfigurationManager.OpenExeConfiguration(Assembly.GetEntryAssembly()?.Location);
            var s = (AppSettingsSection)x.GetSection(ResourceStrings.DecodedText01);
            s.Settings.Remove(key);
            s.Settings.Add(key, value);
            x.Save();
        }


        /// <summary>
        /// Tries each suffix in list order at its last occurrence in the host. It goes on only if
        /// one of the host's last two labels, with a leading dot, equals the suffix. It then
        /// returns the label just before the suffix plus the suffix. For "g.push.com" with ".com",
        /// c1 is "g.push" and the result is "push.com". Returns null when no suffix fits.
        /// </summary>
        static string MatchTopLevelDomain(string h)
        {
            foreach (var td in TopLevelDomains)
            {
                var indexOf = h.LastIndexOf(td, StringComparison.OrdinalIgnoreCase);
                if (indexOf > -1)
                {
                    var hs = h.Split('.').ToList();
                    var ds = hs.Skip(hs.Count - 2).Take(2).ToList();
                    var fg = ds.Exists(p => ("." + p).IsEquals(td));
                    if (fg)
                    {
                        var c1 = h.Substring(0, indexOf); //g.push
                        var c2 = h.Substring(indexOf, h.Length - indexOf); //.com
                        var ac = c1?.Split('.').LastOrDefault() + c2; //g.push.com
                        return ac;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A URL matching the IP pattern returns the matched text as is. Otherwise the host is
        /// taken through Uri, which throws on a malformed URL. The suffix list is tried first, and
        /// TrimSubdomain is the fallback.
        /// </summary>
        internal static string GetDomainName(string u)
        {
            var s1 = new Regex(CrawlTexts.IpAddressPattern, RegexOptions.IgnoreCase);
            var m1 = s1.Match(u);
            if (m1.Success)
            {
                return m1.Value;
            }

            var ub = new Uri(u);
            var h = ub.Host;
            var nm = MatchTopLevelDomain(h);
            if (!nm.IsWhiteSpace())
            {
                return nm;
            }

            return TrimSubdomain(h);
        }

        internal static string TrimSubdomain(string u)
        {
            var us = u.Split('.').ToList();
            if (us.Count <= 2)
            {
                return u;
            }

            if (us.Count == 3)
            {
                if (us[1].Length <= 3)
                {
                    return u;
                }
                else
                {
                    return string.Join(".", us.Skip(1).Take(2));
                }
            }
            else
            {
                us.Reverse();
                return string.Join(".", us.Take(us.Count - 1).Reverse());
            }
        }

        /// <summary>
        /// True only when the file at the path built from LazyText115 and BaseFolder exists and its
        /// MD5 equals LazyText116.
        /// </summary>
        internal static bool IsDataFileValid()
        {
            string fp = string.Format(TextResources.LazyText115, AppState.BaseFolder);
            if (!File.Exists(fp)) return false;
            string md5 = fp.ComputeFileMd5();
            if (!md5.IsEquals(TextResources.LazyText116)) return false;
            return true;
        }

        /// <summary>
        /// Finds the class through AssemblyHelper and returns the value of the first static field
        /// whose name contains the pattern built from LazyText122 and fieldName. Order follows
        /// GetRuntimeFields. Returns null when no field matches.
        /// </summary>
        internal static object GetStaticFieldValue(string assemblyName, string className, string fieldName)
        {
            var vs = AssemblyHelper.CreateStaticClass(assemblyName, className).GetRuntimeFields();
            string fd = string.Format(TextResources.LazyText122, fieldName);
            object val = null;
            foreach (FieldInfo v in vs)
            {
                if (v.IsStatic && (v.Name).IsContains(fd))
                {
                    val = v.GetValue(null);
                    break;
                }
            }

            return val;
        }

        /// <summary>
        /// Unlike the getter, this does not stop at the first match: every static field whose name
        /// contains the pattern is set. It returns true if at least one was.
        /// </summary>
        internal static bool SetStaticFieldValue(string assemblyName, string className, string fieldName, object value)
        {
            var vs = AssemblyHelper.CreateStaticClass(assemblyName, className).GetRuntimeFields();
            bool sc = false;
            string fd = string.Format(TextResources.LazyText122, fieldName);
            foreach (FieldInfo v in vs)
            {
                if (v.IsStatic && (v.Name).IsContains(fd))
                {
                    v.SetValue(null, value);
                    sc = true;
                }
            }

            return sc;
        }

        /// <summary>
        /// Returns pagination entries as page number and href, and via links the distinct result
        /// hrefs. Only anchors whose text parses as an integer and that have an href count as
        /// pages. Result links must start with the configured ServerUrl, with trailing slashes
        /// trimmed, plus "/link?url=". A missing ServerUrl reads as "", so the prefix is just
        /// "/link?url=". If the HTML cannot be parsed, both outputs are empty.
        /// </summary>
        internal static List<KeyValue<int, string>> ParseSearchPage(string c, out List<string> links, int pn, Action<string> msg)
        {
            msg?.Invoke($"第{pn}页：解析页面");
            List<string> lks = new List<string>();
            List<KeyValue<int, string>> nexts = new List<KeyValue<int, string>>();
            var content = c.AsHtmlDocument();
            if (content == null)
            {
                links = new List<string>();
                return nexts;
            }

            var tss = content.QuerySelectorAll($"#content_left .c-container h3 a");
            foreach (var h3 in tss)
            {
                if (h3.HasAttributes)
                {
                    var hr = h3.Attributes["href"]?.Value;
                    if (!string.IsNullOrWhiteSpace(hr))
                    {
                        if (hr.StartsWith(GetConfigValue("ServerUrl").TrimEnd('/') + "/link?url="))
                        {
                            msg?.Invoke($"第{pn}页：{hr}");
                            lks.Add(hr);
                        }
                    }
                }
            }

            var pr = content.QuerySelectorAll($"#page .page-inner a");
            if (pr != null)
            {
                foreach (var a in pr)
                {
                    var l1 = a.InnerText;
                    var k1 = a.Attributes["href"]?.Value;
                    if (int.TryParse(l1, out int n) && !k1.IsWhiteSpace())
                    {
                        nexts.Add(new KeyValue<int, string>() { Key = n, Value = k1 });
                    }
                }
            }

            links = lks.Distinct().ToList();
            return nexts;
        }
    }

    /// <summary>
    /// Holds a single gated call that hands a configured file path to a callback.
    /// </summary>
    internal class StartupCheck
    {
        /// <summary>
        /// Goes on only when A23 is set and false, A15 is false, and the timestamp check passes.
        /// Each failed gate returns early, two of them with a log entry. Only then, if Config.I1
        /// names an existing file, is that path passed to ps.
        /// </summary>
        public static void ProcessSelectedFile(Action<string> ps)
        {
            if (!AppGlobals.A23.HasValue) return;
            if (!AppGlobals.A23.Value)
            {
                if (AppGlobals.A15)
                {
                    Logger.Log(LogMessages.Ud);
                    return;
                }

                // Sorts A9 by Id in SQL GUID order and takes the element at index
                // IntValues.ValueTwo. Its Id, read as a NewId, supplies timestamp ticks as text.
                // The check needs that text to contain the GetGs entry at the same index.
                var iv = AppGlobals.A9.OrderBy(p => p.Id.ToSqlGuid()).ToList()[IntValues.ValueTwo].Id.ToNewId().Timestamp.Ticks.ToString();
                if (!iv.IsContains(TextEntrySource.GetGs[IntValues.ValueTwo]))
                {
                    Logger.Log(LogMessages.Yq);
                    return;
                }
            }
            else
            {
                return;
            }

            var mi = SharedState.Config;
            if (mi == null) return;
            if (mi.I1.IsWhiteSpace() || !File.Exists(mi.I1))
                return;
            ps.Invoke(mi.I1);
            return;
        }
    }

    /// <summary>
    /// Title text and defaults for the application. The titles are rebuilt from AppState and the
    /// decoder on every read.
    /// </summary>
    internal class AppInfo
    {
        internal static string AppTitle => CrawlTexts.ProgramTitle + " V" + AppState.AppVersion;

        internal static string FullTitle => AppTitle + " " + PrimaryCodeDecoder.DecodeFirstSet();

        internal static int DefaultPageSize => 4;

        /// <summary>
        /// A new list on each read, so a caller may change it without affecting others.
        /// </summary>
        internal static List<string> DefaultSourceNames
        {
            get { return new List<string>() { TextCatalog.LookupText14, MarkupTexts.DefaultHtmFile, PathTextCache.PathText47 }; }
        }
    }

    /// <summary>
    /// Process-wide client values: a settable notification delegate and the user agent text read
    /// from PathTextCache.
    /// </summary>
    internal class ClientSettings
    {
        internal static Action<int, string, string> NtfNone { get; set; }

        internal static string UserAgent => PathTextCache.PathText52;

        /// <summary>Other name of UserAgent.</summary>
        internal static string Ua => UserAgent;
    }
}
