/*
 * Helpers for code that fetches web pages and their resources: they clean and resolve URLs, parse
 * header text, send progress to callbacks, hash files and text with MD5, test and parse HTML and
 * CSS, build relative paths and temp folders, and sort a resource list against a download plan.
 * Most helpers turn blank, null or unparsable input into "", null, false or an empty collection
 * rather than throwing. Some state is shared: ReplaceLink records each page/link pair in
 * SharedState.HostSet under SyncRoot, ComputeFileMd5 caches a one-time check in IsVerified, and
 * RequestHeaders keeps the header list that LoadHeaders parsed. NormalizeUrl depends on AddMap to
 * hide scheme prefixes while it collapses slashes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Force.DeepCloner;
using DwrUtility;
using ExCSS;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Tool.Models;

namespace Tool.Common
{
    /// <summary>
    /// Static extension methods over strings, URIs, resources and progress callbacks; apart from
    /// IsVerified, Reg and SyncRoot it keeps no fields of its own, and reads global settings from
    /// AppGlobals, SharedState and AppState.
    /// </summary>
    internal static class StringExtensions2
    {
        /// <summary>
        /// Two gates come before the lookup: AppGlobals.A19 must be true and A24 must exist. The
        /// flag's integer value is then looked up in A24, so a flag whose value is 5 is on only if
        /// A24 holds 5.
        /// </summary>
        internal static bool IsFeatureEnabled(this MemoryFlag mem)
        {
            if (!AppGlobals.A19)
            {
                return false;
            }
            if (AppGlobals.A24 == null)
            {
                return false;
            }
            int m = (int)mem;
            return AppGlobals.A24.Contains(m);
        }

        #region String

        /// <summary>
        /// Passes the value 2 of ConvertEnum through to StringToUnicode; the conversion itself
        /// happens there.
        /// </summary>
        internal static string ToUnicodeEscaped(this string s)
        {
            return s.StringToUnicode((ConvertEnum)2);
        }

        /// <summary>
        /// Path.GetFileName can throw on a path with invalid characters; that case is logged and
        /// gives "" instead of propagating.
        /// </summary>
        internal static string GetFileNameSafe(this string p)
        {
            try
            {
                return Path.GetFileName(p);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message, ex);
                return "";
            }
        }
        /// <summary>Other name of ToIntOrZero for text (DwrUtility's ToInt on a string).</summary>
        internal static int ToInt(this string s) => ToIntOrZero(s);

        /// <summary>
        /// Parses the object's ToString text, so "42" gives 42, while "4.2", "abc", text beyond int
        /// range such as "99999999999", and null all give 0.
        /// </summary>
        internal static int ToIntOrZero(this object obj)
        {
            if (obj == null)
            {
                return 0;
            }
            if (!int.TryParse(obj.ToString(), out int r))
            {
                return 0;
            }
            return r;
        }

        /// <summary>
        /// Each number becomes one char by (p - a) / b with integer division; for example with a =
        /// 4 and b = 2, the value 70 gives (70 - 4) / 2 = 33. A b of 0 throws
        /// DivideByZeroException, and a null array throws.
        /// </summary>
        internal static string ToCharString(this int[] its, int a, int b)
        {
           return string.Join("", its.Select(p => (char)((p - a) / b)));
        }
        /// <summary>
        /// DeepCloner copies the whole object graph, so changes to the clone do not reach nested
        /// objects of the source.
        /// </summary>
        internal static T Clone<T>(this T obj)
        {
            return obj.DeepClone();
        }

        /// <summary>
        /// Parses one "Key: Value" header per line. Blank input succeeds with an empty list. Each
        /// line splits at its first colon, so "Cookie: a=b:c" gives key "Cookie" and value "a=b:c".
        /// Lines whose key or value is blank are skipped silently, and a line with no colon stops
        /// the parse and fails.
        /// </summary>
        internal static bool TryParseHeaders(this string s, out List<KeyValuePair<string, string>> list, out string error)
        {
            error = null;
            list = new List<KeyValuePair<string, string>>();
            if (s.IsWhiteSpace())
            {
                return true;
            }
            List<string> sl = s.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(p => !p.IsWhiteSpace()).ToList();
            foreach (string nr in sl)
            {
                int en = nr.IndexOf(':');
                if (en <= -1)
                {
                    // The list is replaced so a failing call never hands back the headers parsed
                    // before the bad line; error carries that line.
                    list = new List<KeyValuePair<string, string>>();
                    error = nr;
                    return false;
                }
                string ky = nr.Substring(0, en);
                string val = nr.Substring(en + 1, nr.Length - en - 1);
                if (!ky.IsWhiteSpace() && !val.IsWhiteSpace())
                {
                    list.Add(new KeyValuePair<string, string>(ky.Trim(), val.Trim()));
                }
            }
            return true;
        }
        #region 

        internal static string NormalizeUrl(this string s)
        {
            List<UrlMapEntry> listMapData = new List<UrlMapEntry>();
            if (s.IsStartsWith(CrawlTexts.EscapedSlashes))
            {
                // The counts 4, 9 and 10 in these Substring calls are the lengths of the escaped
                // prefixes being cut off; they must stay equal to the lengths of the matched
                // constants.
                s = CrawlTexts.DoubleSlash + s.Substring(4, s.Length - 4);
            }
            else if (s.IsStartsWith(CrawlTexts.EscapedHttpPrefix))
            {
                s = UrlAndFolderNames.HttpPrefix + s.Substring(9, s.Length - 9);
            }
            else if (s.IsStartsWith(CrawlTexts.EscapedHttpsPrefix))
            {
                s = UrlAndFolderNames.HttpsPrefix + s.Substring(10, s.Length - 10);
            }

            // Runs on the possibly rewritten s, so a prefix unescaped above is protected here as
            // well.
            if (s.IsStartsWith(CrawlTexts.DoubleSlash))
            {
                s = CrawlTexts.DoubleSlash.AddMap(listMapData) + s.Substring(2, s.Length - 2);
            }
            else if (s.IsStartsWith(UrlAndFolderNames.HttpPrefix))
            {
                s = UrlAndFolderNames.HttpPrefix.AddMap(listMapData) + s.Substring(7, s.Length - 7);
            }
            else if (s.IsStartsWith(UrlAndFolderNames.HttpsPrefix))
            {
                s = UrlAndFolderNames.HttpsPrefix.AddMap(listMapData) + s.Substring(8, s.Length - 8);
            }
            s = s.Replace("\\/", "/").Replace("\\\\", "/").Replace("//", "/");
            // Every token recorded by AddMap (B) is replaced back with the original text (A).
            return listMapData.Aggregate(s, (current, item) => current.Replace(item.B, item.A));
        }
        /// <summary>
        /// Returns null, not an empty list, for blank input. Empty entries are removed before
        /// trimming, so a whitespace-only piece stays as "": "a, ,b" split on ',' gives "a", "" and
        /// "b".
        /// </summary>
        internal static List<string> SplitNull(this string s, params char[] sp)
        {
            if (s.IsWhiteSpace())
            {
                return null;
            }
            return s.Split(sp, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
        }
        /// <summary>
        /// Null becomes ""; the text is lowercased unless Config.B2 is set, in which case it is
        /// returned as given.
        /// </summary>
        internal static string ToLowerIfNeeded(this string u)
        {
            if (u == null)
            {
                return "";
            }
            if (!SharedState.Config.B2)
            {
                return u.ToLower();
            }
            return u;
        }
        /// <summary>
        /// The prefix test ignores case; the 7 cut off must equal the length of ConstantText73, and
        /// the rest is trimmed. Null gives "".
        /// </summary>
        internal static string TrimKnownPrefix(this string c)
        {
            if (c == null)
            {
                return "";
            }
            if (c.StartsWith(TextDictionary.ConstantText73, StringComparison.OrdinalIgnoreCase))
            {
                return c.Substring(7, c.Length - 7).Trim();
            }

            return c.Trim();
        }

        /// <summary>
        /// Same shape as TrimKnownPrefix, with ConstantText74 and a cut of 11 characters, which
        /// must equal that constant's length.
        /// </summary>
        internal static string TrimKnownPrefixAlt(this string c)
        {
            if (c == null)
            {
                return "";
            }
            if (c.StartsWith(TextDictionary.ConstantText74, StringComparison.OrdinalIgnoreCase))
            {
                return c.Substring(11, c.Length - 11).Trim();
            }
            return c.Trim();
        }
        #endregion
        #region 报告
        /// <summary>
        /// A null callback is allowed and does nothing; only Message is set, so Type keeps its
        /// default.
        /// </summary>
        internal static void Msg(this Action<ProgressInfo> report, string msg)
        {
            report?.Invoke(new ProgressInfo() { Message = msg });
        }

        /// <summary>
        /// ps above 0 adds that many dots, reduced mod 100: 105 gives 5 dots and 100 gives none.
        /// Calling report.Msg on a null report is legal for an extension method, and the inner ?.
        /// then skips it.
        /// </summary>
        internal static void Msg(this Action<ProgressInfo> report, string msg, int ps)
        {
            if (ps <= 0)
            {
                report.Msg(msg);
                return;
            }
            ps %= 100;
            report?.Invoke(new ProgressInfo() { Message = msg + ".".RepeatString(ps) });
        }


        /// <summary>
        /// Same as the single-argument overload, but passes step through as the callback's second
        /// argument.
        /// </summary>
        internal static void Msg(this Action<ProgressInfo, int> report, string msg, int step)
        {
            report?.Invoke(new ProgressInfo() { Message = msg }, step);
        }

        /// <summary>
        /// Negative progress is dropped. Type 1 marks this as a progress report, unlike the Msg
        /// overloads, which leave Type at its default.
        /// </summary>
        internal static void ReportProgress(this Action<ProgressInfo> report, int pi)
        {
            if (pi < 0)
            {
                return;
            }
            report?.Invoke(new ProgressInfo()
            {
                Type = 1,
                Progress = new ProgressDetail(pi)
            });
        }

        internal static void ReportProgress(this Action<ProgressInfo> report, int pi, string url)
        {
            if (pi < 0)
            {
                return;
            }
            report?.Invoke(new ProgressInfo()
            {
                Type = 1,
                Progress = new ProgressDetail(pi, url)
            });
        }

        /// <summary>
        /// BandwidthThrottle.Throttle runs on the calling thread before reporting, with v as its
        /// argument, and it runs even when report is null; a negative pi skips both the throttle
        /// and the report.
        /// </summary>
        internal static void ReportProgress(this Action<ProgressInfo> report, int pi, string url, long v, long total)
        {
            if (pi < 0)
            {
                return;
            }
            BandwidthThrottle.Throttle(v);
            report?.Invoke(new ProgressInfo()
            {
                Type = 1,
                Progress = new ProgressDetail(pi, url, v, total)
            });
        }

        /// <summary>
        /// Passes an existing result straight to the callback; null-safe like the other overloads.
        /// </summary>
        internal static void Msg(this Action<ExecuteResult> report, ExecuteResult m)
        {
            report?.Invoke(m);
        }

        #endregion




        internal static string TrimEndSlashExt(this string s)
        {
            return s.TrimEndSlash();
        }
        /// <summary>
        /// Returns u unchanged unless AppGlobals.A20 has a value. Otherwise u is URL-encoded and
        /// placed between the three '|' pieces of ResourceStrings.DecodedText09, with A20 between
        /// the first two, and StringResources.DecodedText041 goes in front. Fewer than three pieces
        /// would throw IndexOutOfRangeException.
        /// </summary>
        internal static string WrapWithProxy(this string u)
        {
            if (!AppGlobals.A20.HasValue)
            {
                return u;
            }
            var np = HttpUtility.UrlEncode(u);
            var ss = ResourceStrings.DecodedText09.Split('|');
            var weu = $"{ss[0]}{AppGlobals.A20.Value}{ss[1]}{np}{ss[2]}";
            return StringResources.DecodedText041 + weu;
        }
        /// <summary>
        /// Two nulls count as equal and one null as unequal; otherwise the comparison is ordinal
        /// and ignores case.
        /// </summary>
        internal static bool IsEqual(this string str, string str2)
        {
            if (str == null && str2 == null)
            {
                return true;
            }
            if (str == null || str2 == null)
            {
                return false;
            }
            return string.Equals(str, str2, StringComparison.OrdinalIgnoreCase);
        }
        internal static SqlGuid ToSqlGui(this Guid id)
        {
            return id.ToSqlGuid();
        }
        internal static bool IsBase64Img(this string src)
        {
            return UrlHelper.IsBase64Image(src);
        }

        /// <summary>
        /// Null until the first ComputeFileMd5 call; that call fills it, and later calls do not
        /// repeat the check below.
        /// </summary>
        private static bool? IsVerified { get; set; }
        internal static string ComputeFileMd5(this string fileName, int tryNumber = 1)
        {
            if (!IsVerified.HasValue)
            {
                IsVerified = true;
                // The check runs only when A10 equals IntValues.ValueEight. A15 fails it at once.
                // Otherwise it compares a substring of one A8 entry with a substring of the Id of
                // one A9 item, after A9 is ordered by SqlGuid, which orders GUID bytes differently
                // from Guid.
                if (AppGlobals.A10 == IntValues.ValueEight)
                {
                    if (AppGlobals.A15)
                    {
                        IsVerified = false;
                    }
                    else
                    {
                        var vs = AppGlobals.A8;
                        var ntd = AppGlobals.A9.OrderBy(p => p.Id.ToSqlGuid()).ToList();
                        if (vs[IntValues.ValueSix + IntValues.ValueThree].Substring(IntValues.ValueSeven, IntValues.ValueEight) != ntd[IntValues.ValueSix].Id.ToString().Substring(IntValues.ValueTen, IntValues.ValueEight))
                        {
                            IsVerified = false;
                        }
                    }
                }

                // A failed check is logged with LogMessages.Ne, and this call gives null without
                // hashing.
                if (!IsVerified.Value)
                {
                    Logger.Log(LogMessages.Ne, null);
                    return null;
                }
            }
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }
            // A path that is not an existing file is hashed as text, so the result equals
            // ComputeStringMd5 of the path string itself.
            if (!File.Exists(fileName))
            {
                return fileName.ComputeStringMd5();
            }
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] retVal;
                // FileShare.Read lets other readers open the file while it is being hashed.
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    retVal = md5.ComputeHash(file);
                }
                StringBuilder sb = new StringBuilder();
                foreach (byte bye in retVal)
                {
                    // "x2" writes each byte as two lowercase hex digits, giving a 32-character
                    // string for the 16-byte MD5.
                    sb.Append(bye.ToString("x2"));
                }

                return sb.ToString();
            }
            catch (IOException ex)
            {
                // IO errors are retried: attempts run with tryNumber 1, 2 and 3, with 500 ms
                // sleeps between them, and after the third failure the result is null. Any other
                // exception, such as missing permission, gives null at once.
                if (tryNumber > 2)
                {
                    return null;
                }
                Thread.Sleep(500);
                tryNumber++;
                return fileName.ComputeFileMd5(tryNumber);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Blank text gives null. The bytes come from Encoding.Default, so the hash of non-ASCII
        /// text depends on the platform's default encoding; the hex form matches ComputeFileMd5.
        /// </summary>
        internal static string ComputeStringMd5(this string content)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return null;
            }
            try
            {
                MemoryStream file = new MemoryStream(Encoding.Default.GetBytes(content));
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                StringBuilder sb = new StringBuilder();
                foreach (byte bye in retVal)
                {
                    sb.Append(bye.ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// True for blank text or any match of Reg, which is built from PathText43 with the options
        /// from ComparerConstants.
        /// </summary>
        internal static bool IsSkippableUrl(this string url)
        {
            if (url.IsWhiteSpace())
            {
                return true;
            }
            if (Reg.IsMatch(url))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Records a placeholder for newUrl in mum and returns it. The placeholder is PathText44
        /// filled with a new GUID in "N" form, 32 lowercase hex digits with no dashes. Skippable
        /// input is returned as it is and nothing is recorded, so NormalizeUrl has nothing to
        /// restore for it.
        /// </summary>
        internal static string AddMap(this string newUrl, List<UrlMapEntry> mum)
        {

            if (newUrl.IsSkippableUrl())
            {
                return newUrl;
            }
            UrlMapEntry ms = new UrlMapEntry()
            {
                A = newUrl,
                B = string.Format(PathTextCache.PathText44, Guid.NewGuid().ToString("N").ToLower())
            };
            mum.Add(ms);
            return ms.B;
        }

        /// <summary>
        /// Rewrites oldHref to newHref in content at most once per page: the key joins pageGuid and
        /// oldHref, and a repeat call (key compared ignoring case) returns content untouched, even
        /// if newHref differs. The fragment of oldHref is kept: "a.html#top" with newHref
        /// "b/a.html" replaces every "a.html#top" with "b/a.html#top".
        /// </summary>
        internal static string ReplaceLink(this string content, string oldHref, string newHref, Guid pageGuid)
        {
            if (string.IsNullOrWhiteSpace(oldHref))
            {
                return content;
            }
            if (content == null)
            {
                content = "";
            }

            if (newHref == null)
            {
                newHref = "";
            }
            string key = $"{pageGuid}_{oldHref}";
            // The lock makes the check and the add one step, so two threads cannot both rewrite
            // the same pair.
            lock (SyncRoot)
            {
                if (SharedState.HostSet.Contains(key, ComparerConstants.IgnoreCaseComparer))
                {
                    return content;
                }
                SharedState.HostSet.Add(key);
            }

            var hashTag = oldHref.GetUrlHashTag();
            var result = content.Replace(oldHref.AddNo(), (newHref + hashTag).AddNo());

            return result;
        }


        /// <summary>
        /// With the default hashTag this returns value unchanged; otherwise it appends hashTag.
        /// </summary>
        private static string AddNo(this string value, string hashTag = "")
        {
            return $@"{value}{hashTag}";
        }
        internal static bool IsHttpUrl(this string url)
        {
            if (url.IsWhiteSpace())
            {
                return false;
            }
            return url.IsStartsWith(UrlAndFolderNames.HttpPrefix) || url.IsStartsWith(UrlAndFolderNames.HttpsPrefix);
        }
        /// <summary>
        /// Any null gives false. An empty val gives true, because IndexOf with "" finds it at 0.
        /// </summary>
        internal static bool IsContain(this string src, string val)
        {
            if (src == null && val == null)
            {
                return false;
            }
            if (src == null || val == null)
            {
                return false;
            }
            return src.IndexOf(val, StringComparison.OrdinalIgnoreCase) > -1;
        }
        /// <summary>
        /// Returns "#" plus the text between the first and second '#', so "a#b#c" gives "#b"; text
        /// with no '#' gives "".
        /// </summary>
        internal static string GetUrlHashTag(this string url)
        {
            if (url == null)
            {
                url = "";
            }
            var strs = url.Split('#');
            var hashTag = "";
            if (strs.Length > 1)
            {
                hashTag = $"#{strs[1]}";
            }
            return hashTag;
        }

        /// <summary>
        /// Gets the host from an absolute URL; if Uri rejects the text, the part before '?' is used
        /// instead. The match is a case-insensitive substring test against each entry in
        /// SharedState.Hosts, so host "a.b.com" matches an entry "b.com".
        /// </summary>
        internal static bool IsDomainUrl(this string url)
        {
            string host;
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            try
            {
                host = new Uri(url).Host;
            }
            catch (Exception ex)
            {
                host = url.Split('?')[0];
            }

            return SharedState.Hosts.Exists(p => host.IndexOf(p, StringComparison.OrdinalIgnoreCase) > -1);
        }

        internal static bool IsContains(this string src, string val) => src.IsContain(val);

        // 另名：Trp = GetRelativePath，ToLowerUrl = ToLowerIfNeeded，
        // ToUri2 = ToUri，Tes = TrimEndSlashExt，Spn = SetPathAndName，Gp = GetDotPadding。
        internal static string Trp(this string staticFile, string relativePath) => staticFile.GetRelativePath(relativePath);

        internal static string ToLowerUrl(this string u) => u.ToLowerIfNeeded();

        internal static Uri ToUri2(this string url) => url.ToUri();

        internal static string Tes(this string s) => s.TrimEndSlashExt();

        internal static void Spn<T>(this T item, string defaultName, ResourceType typeEnum) where T : IResource => item.SetPathAndName(defaultName, typeEnum);

        internal static string Gp(this int i) => i.GetDotPadding();

        /// <summary>
        /// 去掉粘贴的 Cookie 中的换行，换行不能出现在请求头中。
        /// </summary>
        internal static string Rcp(this string cookie) => cookie == null ? "" : string.Join(" ", cookie.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim())).Trim();

        /// <summary>
        /// 去掉 UserAgent 中的换行和首尾空白。
        /// </summary>
        internal static string Rua(this string ua) => ua == null ? "" : ua.Replace("\r", "").Replace("\n", "").Trim();

        /// <summary>
        /// Null stays null instead of being passed to CookieUtility.
        /// </summary>
        internal static string EncodeNotAsciiChar(this string s) => s == null ? null : DalsaVel.CookieUtility.EncodeNotAsciiChar(s);

        internal static string ToMd5(this string s) => Encryption.Md5Encrypt(s);

        /// <summary>小写十六进制 MD5</summary>
        internal static string ToMd(this string s) => s.ToMd5();

        /// <summary>按网页（或 base）地址解析链接，去掉 # 之后的部分</summary>
        internal static string Tru(this Uri u, string value) => u.ToAbsoluteUrl(value);

        /// <summary>还原文字中转义的地址（http:\/\/… → http://…）</summary>
        internal static string Es(this string s) => s.NormalizeUrl();

        /// <summary>空白或不处理的链接值</summary>
        internal static bool IsMl(this string url) => url.IsSkippableUrl();

        /// <summary>001/005 称 Hm：功能是否开启，未授权时为 false</summary>
        internal static bool Hm(MemoryFlag mem) => mem.IsFeatureEnabled();

        /// <summary>
        /// Starts ComputeFileMd5 at its first attempt, so its retry count applies.
        /// </summary>
        internal static string ToFileMd5(this string fileName) => fileName.ComputeFileMd5();

        internal static string ToMd5Hash(this string s)
        {
            return s.ToMd5();
        }

        /// <summary>
        /// True when ContentType contains ResourceStrings.DecodedText10; this Contains is
        /// case-sensitive.
        /// </summary>
        internal static bool IsHtml(this HttpResponseModel model)
        {
            return !string.IsNullOrWhiteSpace(model.ContentType) && model.ContentType.Contains(ResourceStrings.DecodedText10);
        }

        /// <summary>
        /// Trims, turns a leading "///" into "//", then HTML-decodes and URL-decodes in that order,
        /// so "&amp;amp;" becomes "&amp;" and "%20" becomes a space; UrlDecode also turns '+' into
        /// a space. Blank input gives "".
        /// </summary>
        internal static string NormalizeUrlValue(this string u)
        {
            if (u.IsWhiteSpace())
            {
                return "";
            }
            u = u.Trim();
            if (u.IsStartsWith("///"))
            {
                u = u.Substring(1, u.Length - 1);
            }


            u = u.HtmlDecode();
            u = System.Web.HttpUtility.UrlDecode(u).Trim();
            return u;
        }
        internal static string ToAbsoluteUrl(this Uri urlUri, string value)
        {
            value = value.NormalizeUrlValue();

            if (value.IsWhiteSpace())
            {
                return "";
            }
            try
            {
                return new Uri(urlUri, value).AbsoluteUri.Split('#')[0];
            }
            catch (Exception ex)
            {
                try
                {
                    var strid = new Uri(urlUri, value).AbsoluteUri.Split('#')[0];
                    return strid;
                }
                catch (Exception dsex)
                {

                    return value;
                }
            }
        }

        internal static string HtmlDecode(this string u)
        {
            return HttpUtility.HtmlDecode(u);
        }
        /// <summary>
        /// Builds a path from staticFile to relativePath, both split on '/', unless Config.B1 is
        /// set, which returns relativePath as given. The shared leading segments are skipped, one
        /// "../" is added for each remaining folder of staticFile, and its last segment counts as
        /// the file name. Trace: "site/css/a.css" to "site/img/b.png" shares "site" (idx 0), adds
        /// one "../" (segment 2), then appends "img/b.png", giving "../img/b.png".
        /// </summary>
        internal static string GetRelativePath(this string staticFile, string relativePath)
        {
            if (SharedState.Config.B1)
            {
                return relativePath;
            }

            string[] bbFileArrary = staticFile.Split('/');//得到目标文件数组
            string[] srcFileArrary = relativePath.Split('/');//得到原始文件数组
                                                             // 获取文件目录截至的目录索引
            int i = bbFileArrary.Length >= srcFileArrary.Length ? srcFileArrary.Length : bbFileArrary.Length;
            // -1 means not even the first segment matches; the "../" count is then the segment
            // count of staticFile minus one.
            int idx = -1;
            for (int j = 0; j < i; j++)
            {
                if (bbFileArrary[j] != srcFileArrary[j])
                {
                    break;
                }
                idx = j;
            }
            string s1 = "";
            for (int j = 0; j < bbFileArrary.Length; j++)
            {
                if (j > idx + 1)
                {
                    s1 += "../";
                }
            }

            string dest = "";
            for (int j = idx + 1; j < srcFileArrary.Length; j++)
            {
                dest = dest + "/" + srcFileArrary[j];
            }
            // Drops the leading "/" that the loop puts before the first segment; equal paths leave
            // dest empty, and the result is then "".
            if (dest.Length > 0)
            {
                dest = dest.Substring(1);
            }

            return s1 + dest;
        }
        /// <summary>
        /// UrlHelper.RepairUrl may rewrite the text first. new Uri(string) accepts only absolute
        /// URIs, so relative or malformed text gives null, as does blank input.
        /// </summary>
        internal static Uri ToUri(this string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }
            if (UrlHelper.RepairUrl(url, out string url2))
            {
                url = url2;
            }
            try
            {
                return new Uri(url);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Tries url1 first and falls back to url2; null if neither parses as an absolute URI.
        /// </summary>
        internal static Uri ToBothUri(this string url1, string url2)
        {
            //url1 html
            if (url1.TryParseUri(out Uri uri))
            {
                return uri;
            }
            //url2 host
            if (url2.TryParseUri(out uri))
            {
                return uri;
            }
            return null;
        }
        /// <summary>
        /// Wraps ToUri; uri is null whenever the result is false.
        /// </summary>
        internal static bool TryParseUri(this string url, out Uri uri)
        {
            uri = null;
            var newUri = url.ToUri();
            if (newUri == null)
            {
                return false;
            }
            uri = newUri;
            return true;
        }
        /// <summary>
        /// Combines u with relativeUri; a null base or any exception from Uri gives false with uri
        /// set to null.
        /// </summary>
        internal static bool TryParseUri(this Uri u, string relativeUri, out Uri uri)
        {
            uri = null;
            if (u == null)
            {
                return false;
            }
            try
            {
                uri = new Uri(u, relativeUri);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #region 判断是不是静态网页的html

        /// <summary>
        /// Matching ignores case, and a null html fails every test. ConstantText42 alone is enough.
        /// The next groups need both of a pair of markers plus one of the listed extra markers.
        /// </summary>
        internal static bool LooksLikeHtml(this string html)
        {
            if (html.IsContains(TextDictionary.ConstantText42))
            {
                return true;
            }

            #region 是不是没处理的静态文件
            if (html.IsContains(TextResources.LazyText109) && html.IsContains(TextResources.LazyText110))
            {
                return true;
            }
            if (html.IsContains(TextResources.LazyText111) && html.IsContains(TextResources.LazyText112))
            {

                if (html.IsContains(TextDictionary.ConstantText43))
                {
                    return true;
                }

                if (html.IsContains(TextDictionary.ConstantText44))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText45))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText46))
                {
                    return true;
                }
            }
            if (html.IsContains(TextResources.LazyText113) && html.IsContains(TextResources.LazyText114))
            {

                if (html.IsContains(TextDictionary.ConstantText47))
                {
                    return true;
                }

                if (html.IsContains(TextDictionary.ConstantText48))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText49))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText50))
                {
                    return true;
                }

                if (html.IsContains(TextDictionary.ConstantText51))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText52))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText53))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText54))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText55))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText56))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText57))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText58))
                {
                    return true;
                }
                if (html.IsContains(TextDictionary.ConstantText59))
                {
                    return true;
                }
            }
            #endregion




            // RemoveEmptyEntries matters: IsContains is true for an empty value, so an empty piece
            // would count as a hit on any text.
            var strs = TextDictionary.ConstantText64.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            //必需要2分满足  避免匹配题目
            int v = 0;
            foreach (var s in strs)
            {
                if (html.IsContains(s))
                {
                    v++;
                }
                // Stops at the second hit. For a list "x|y|z" and html holding x and z, v is 1
                // after x, stays 1 at y, reaches 2 at z, and the result is true.
                if (v > 1)
                {
                    return true;
                }
            }



            return false;
        }

        /// <summary>
        /// Gives null for blank text or text that LooksLikeHtml rejects. If LoadHtml throws, the
        /// html is written to a file named from LazyText118 with BaseFolder and a new GUID, and the
        /// log entry uses the same GUID, so the two can be matched.
        /// </summary>
        internal static HtmlDocument AsHtmlDocument(this string html)
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                return null;
            }
            if (!html.LooksLikeHtml())
            {
                return null;
            }
            try
            {
                var document = new HtmlDocument();
                document.LoadHtml(html);
                return document;
            }
            catch (Exception ex)
            {
                var tname = Guid.NewGuid();
                File.WriteAllText(string.Format(TextResources.LazyText118, AppState.BaseFolder, tname), html, Encoding.UTF8);
                Logger.Log(string.Format(TextResources.LazyText117, tname), ex);
                return null;
            }
        }
        /// <summary>
        /// Never returns null. Blank input or a parse failure gives an empty Stylesheet, so callers
        /// can walk its rules without a null check.
        /// </summary>
        internal static Stylesheet AsStyleSheet(this string cssDocument)
        {
            if (string.IsNullOrWhiteSpace(cssDocument))
            {
                return new StylesheetParser().Parse("");
            }
            var parser = new StylesheetParser();
            try
            {
                // WebResourceHelper.StripCss prepares the text first; an exception from it or from
                // the parser gives an empty sheet, as blank input does.
                var newstr = WebResourceHelper.StripCss(cssDocument);//处理新的css字符串
                return parser.Parse(newstr);
            }
            catch (Exception)
            {
                return new StylesheetParser().Parse("");
            }
        }
        #endregion

        /// <summary>
        /// Result is TempSaveDir + "/" + the folder for the type; a ResourceType without a case
        /// here gives only TempSaveDir + "/".
        /// </summary>
        internal static string ToTempPath(this ResourceType typeEnum)
        {
            string folderName = SharedState.TempSaveDir + "/";
            switch (typeEnum)
            {
                case ResourceType.A:
                    folderName += UrlAndFolderNames.PageFolder;
                    break;

                case ResourceType.B:
                    folderName += UrlAndFolderNames.StyleFolder;
                    break;

                case ResourceType.C:
                    folderName += UrlAndFolderNames.ScriptFolder;
                    break;

                case ResourceType.D:
                    folderName += UrlAndFolderNames.ImageFolder;
                    break;
                case ResourceType.F:
                    folderName += UrlAndFolderNames.FontFolder;
                    break;
                case ResourceType.G:
                    folderName += UrlAndFolderNames.FlashFolder;
                    break;

                case ResourceType.H:
                    folderName += UrlAndFolderNames.FileFolder;
                    break;
                case ResourceType.I:
                    folderName += UrlAndFolderNames.LinkFolder;
                    break;
            }

            return folderName;
        }
        #region List




        /// <summary>
        /// Splits lists against the download plan and changes items in place. An item whose URL
        /// failed with a status that AllowedIdSet accepts is marked down with that status and left
        /// out of both outputs. An item already saved is marked OK, takes the temp file details and
        /// goes to renders. Every other item is returned, as still to be fetched.
        /// </summary>
        internal static List<T> ExpList<T>(this List<T> lists, DownloadPlan dym, Action<ProgressInfo> report, out List<T> renders)
              where T : class, IResource
        {

            report.Msg(StringResources.DecodedText080);
            renders = new List<T>();
            var newLIst = new List<T>();
            // An empty plan cannot match anything, so every item is returned and renders stays
            // empty.
            if (dym.SavedFiles.Count == 0 && dym.FailedUrls.Count == 0)
            {
                newLIst.AddRange(lists);
            }
            else
            {
                foreach (var p in lists)
                {
                    var url = p.ObjectUrl;

                    // Only the lookup key is stripped by PatternStripper; ObjectUrl itself is not
                    // changed.
                    if (PatternStripper.IsActive)
                    {
                        url = PatternStripper.RemoveThirdPattern(url);
                    }

                    if (dym.FailedUrls.TryGetValue(url, out DownloadError f))
                    {
                        // A failure whose status is not allowed, or a null entry, falls through to
                        // the saved-file check and can still be found there.
                        if (f != null && AllowedIdSet.IsAllowed(f.HttpStatusCode))
                        {
                            p.HttpStatusCode = f.HttpStatusCode;
                            p.IsDown = true;
                            continue;
                        }
                    }
                    if (dym.SavedFiles.TryGetValue(url, out TempFileInfo f2))
                    {
                        if (f2 != null)
                        {
                            p.HttpStatusCode = (int)HttpStatusCode.OK;
                            p.IsDown = true;


                            p.TempFilePath = f2.TempPathName;
                            p.TempFileName = f2.TempFileName;
                            p.ContentType = f2.ContentType;
                            p.FileExtensionName = f2.FileExtensionName;
                            p.FileCustomType = f2.FileCustomType;
                            p.ResUrl = f2.ResUrl;
                            renders.Add(p);
                            continue;
                        }
                    }
                    newLIst.Add(p);
                }
            }


            return newLIst;

        }
        #endregion

        /// <summary>
        /// i is reduced mod 100, so 250 gives 50 dots; a negative i leaves a negative remainder,
        /// the loop does not run, and the result is "".
        /// </summary>
        internal static string GetDotPadding(this int i)
        {
            i %= 100;
            var builder = new StringBuilder();

            for (int j = 0; j < i; j++)
            {
                builder.Append(".");
            }
            return builder.ToString();
        }
        /// <summary>
        /// Errors from Directory.CreateDirectory are swallowed, so the directory may still be
        /// missing afterwards.
        /// </summary>
        internal static void CreateDirectory(this string filePath)
        {
            if (Directory.Exists(filePath))
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(filePath);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Path.GetExtension keeps the leading dot, so entries in FileTypeExtensions must have the
        /// same form, such as ".pdf". Relative or blank URLs give false.
        /// </summary>
        internal static bool IsFileByUrl(this string url)
        {
            var ext = url.GetUrlExtension();
            if (string.IsNullOrWhiteSpace(ext))
            {
                return false;
            }
            return AppState.FileTypeExtensions.Contains(ext);
        }
        /// <summary>
        /// ext is looked up as given, with no added dot and no case change.
        /// </summary>
        internal static bool IsPicture(this string ext)
        {
            if (string.IsNullOrWhiteSpace(ext))
            {
                return false;
            }
            return AppState.PictureExtensions.Contains(ext);
        }
        /// <summary>
        /// Drops whitespace and every char in AppState.InvalidFileNameChars; for instance "a b/c"
        /// gives "abc" when '/' is in that set.
        /// </summary>
        internal static string ToExcludeInvalidCharacters(this string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return "";
            }
            var chars = name.ToCharArray().Where(c => !string.IsNullOrWhiteSpace(c.ToString()) && !AppState.InvalidFileNameChars.Contains(c)).ToList();
            return string.Join("", chars);
        }


        /// <summary>
        /// Returns only the values of query pairs, not the keys. A pair with no '=' is dropped, and
        /// only the text up to a second '=' is kept, so "?a=1&amp;b&amp;c=d=e" gives "1" and "d".
        /// Values cleaned to blank are dropped.
        /// </summary>
        internal static List<string> ToQueryList(this Uri url)
        {
            if (url == null)
            {
                return new List<string>();
            }

            return url.Query.TrimStart('?').Split('&').Select(arr => arr.Split('=')).
                Where(ss => ss.Length > 1).Select(ss => ss[1].ToExcludeInvalidCharacters()).Where(name => !string.IsNullOrWhiteSpace(name)).ToList();
        }

        internal static void SetPathAndName<T>(this T item, string defaultName, ResourceType typeEnum)
            where T : IResource
        {
            // ResUrl wins over ObjectUrl when present.
            var resUrl = item.ResUrl ?? item.ObjectUrl;
            string uriPath, name;
            if (typeEnum == ResourceType.A)
            {
                if (item.FileCustomType == 3)
                {
                    typeEnum = ResourceType.I;
                }
            }
            UrlHelper.GetFileNameAndPath(resUrl, out uriPath, out name, defaultName, typeEnum, item.FileHeaderName);

            // Path and name come back URL-encoded from GetFileNameAndPath and are stored decoded.
            item.FilePath = HttpUtility.UrlDecode(uriPath);
            item.FileName = HttpUtility.UrlDecode(name);

        }
        internal static string GetUrlExtension(this string url)
        {
            if (url.IsWhiteSpace())
            {
                return "";
            }
            var uri = url.ToUri();
            if (uri == null)
            {
                return "";
            }

            var path = uri.AbsolutePath;
            try
            {
                return Path.GetExtension(path);
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Covers the same types as ToTempPath; any other value gives "".
        /// </summary>
        internal static string ToTypeName(this ResourceType typeEnum)
        {

            switch (typeEnum)
            {
                case ResourceType.A:
                    return ResourceStrings.DecodedText12;
                case ResourceType.B:
                    return ResourceStrings.DecodedText13;
                case ResourceType.C:
                    return ResourceStrings.DecodedText14;
                case ResourceType.D:
                    return ResourceStrings.DecodedText15;
                case ResourceType.F:
                    return ResourceStrings.DecodedText16;
                case ResourceType.G:
                    return ResourceStrings.DecodedText17;
                case ResourceType.H:
                    return ResourceStrings.DecodedText18;
                case ResourceType.I:
                    return ResourceStrings.DecodedText19;
                default:
                    return "";
            }
        }

        /// <summary>
        /// 已下载的内容是网页（FileCustomType 1）。
        /// </summary>
        internal static bool IsHtmlDocument<T>(this T model) where T : IResource => model.FileCustomType == 1;

        /// <summary>
        /// 读html子网页
        /// </summary>
        /// <returns></returns>
        internal static string ReadHtmlSheet<T>(this T model)
            where T : IResource
        {
            // The parts are joined with no separator, so TempFilePath must end with its own. A
            // missing file or a read error gives "".
            var filePath = AppState.BaseFolder + model.TempFilePath + model.TempFileName;
            if (!File.Exists(filePath))
            {
                return "";
            }
            try
            {
                var txt = TextFileReader.Rahs(filePath, Encoding.UTF8);
                return txt;
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Same path rules as ReadHtmlSheet, but the file is read through TextFileReader.Racs.
        /// </summary>
        internal static string ReadSheet<T>(this T model)
            where T : IResource
        {
            var filePath = AppState.BaseFolder + model.TempFilePath + model.TempFileName;
            if (!File.Exists(filePath))
            {
                return "";
            }
            try
            {
                var txt = TextFileReader.Racs(filePath, Encoding.UTF8);
                return txt;
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Without split, ';' and '|' both separate. Empty pieces are dropped, and pieces are not
        /// trimmed.
        /// </summary>
        internal static List<string> StringToList(this string str, char[] split = null)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return new List<string>();
            }
            if (split == null)
            {
                return str.Split(new[] { ';', '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            return str.Split(split, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        /// <summary>
        /// Splits on ';' only. int.Parse accepts surrounding spaces, so "1; 2" gives 1 and 2, but
        /// "1;x" throws FormatException.
        /// </summary>
        internal static List<int> StringToListInt(this string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return new List<int>();
            }
            return str.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }
        /// <summary>
        /// Null gives null rather than the JSON text "null"; Json.NET runs with its default
        /// settings.
        /// </summary>
        internal static string ToSerialize<T>(this T obj)
        {
            if (obj != null)
            {
                return JsonConvert.SerializeObject(obj);
            }
            return null;
        }

        /// <summary>
        /// Blank text gives default(T), which is null for reference types and 0 for int; malformed
        /// JSON throws from Json.NET.
        /// </summary>
        internal static T ToDeserialize<T>(this string str)
        {
            if (!str.IsWhiteSpace())
            {
                return JsonConvert.DeserializeObject<T>(str);
            }
            return default(T);
        }




        /// <summary>
        /// Built once and shared by IsSkippableUrl.
        /// </summary>
        private static readonly Regex Reg = new Regex(PathTextCache.PathText43, ComparerConstants.IgnoreCaseSingleLineOptions);


        /// <summary>
        /// Guards SharedState.HostSet in ReplaceLink.
        /// </summary>
        private static readonly object SyncRoot = new object();
        #endregion
    }

    /// <summary>
    /// Keeps one parsed header list for the whole process; each LoadHeaders call replaces it, and
    /// Headers and B return that same instance.
    /// </summary>
    internal class RequestHeaders
    {
        private static List<KeyValuePair<string, string>> HeaderList { get; set; }
        internal static void LoadHeaders(ScanModel m)
        {
            // The list is cleared when A19 is off or A15 is set. Blank A12 text or a failed parse
            // clears it too, so bad text gives no headers at all rather than some of them.
            if (!AppGlobals.A19 || AppGlobals.A15)
            {
                HeaderList = null;
                return;
            }
            var s = m.A12;
            if (s.IsWhiteSpace())
            {
                HeaderList = null;
                return;
            }
            if (!s.TryParseHeaders(out List<KeyValuePair<string, string>> list, out string error))
            {
                HeaderList = null;
                return;
            }
            HeaderList = list;
        }
        /// <summary>
        /// Null until a LoadHeaders call succeeds; callers get the shared list itself, not a copy.
        /// </summary>
        internal static List<KeyValuePair<string, string>> Headers => HeaderList;

        internal static List<KeyValuePair<string, string>> B => HeaderList;

        /// <summary>另名：A（请求报文）</summary>
        internal static void A(ScanModel m) => LoadHeaders(m);
    }
}
