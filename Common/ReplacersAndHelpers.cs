/*
 * Static helpers for a page-processing pipeline. Most replacer classes follow one pattern: a load
 * call reads a ScanModel into a static settings property, and a short-named apply method then
 * rewrites strings with those settings. The load call clears or resets the settings when
 * AppGlobals.A19 is false or input is missing, and the apply method then returns its input
 * unchanged. The load call must therefore run before the apply call, and the loaded settings are
 * shared by every caller in the process. Other classes do MD5 and DES-to-hex conversion, JWT
 * decoding, extension filtering of responses, line reading, global state and logging. The rest
 * extract and repair URLs and choose save directories and local paths for downloaded resources.
 */
using DwrUtility;
using DalsaVel;
using HttpUtility = System.Web.HttpUtility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using JWT;
using JWT.Algorithms;
using Tool.Models;
using HtmlAgilityPack;
using System.Text.RegularExpressions;

namespace Tool.Common
{
    /// <summary>
    /// Applies keyword rules parsed from ScanModel.E1 to the text nodes of an HTML string, ignoring
    /// case.
    /// </summary>
    internal class KeywordReplacer
    {
        /// <summary>
        /// Null means no rules. LoadRules never stores an empty list, so any non-null value holds
        /// at least one rule with a non-blank key.
        /// </summary>
        internal static List<KeyValue> Rules { get; set; }

        /// <summary>
        /// Reads one "key|value" pair per non-blank trimmed line of E1. Every early exit sets Rules
        /// to null, so a failed load also removes rules from an earlier successful load.
        /// </summary>
        internal static void LoadRules(ScanModel sra)
        {
            if (ReferenceEquals(sra, null) || sra.E1.IsWhiteSpace())
            {
                Rules = null;
                return;
            }
            if (!AppGlobals.A19)
            {
                Rules = null;
                return;
            }
            // SplitTextLines splits on CR and LF separately, so CRLF, LF and CR line endings all
            // give the same lines.
            var result = TextFileReader.SplitTextLines(sra.E1)
                .Select(p =>
                {
                    var ps = p.Split('|');
                    // A line without '|' yields one part and is skipped. Parts after the second
                    // are ignored, so "old|new|x" maps "old" to "new".
                    if (ps.Length <= 1) return null;
                    return new KeyValue()
                    {
                        Key = ps[0].Trim(),
                        Value = ps[1].Trim()
                    };
                })
                .Where(p => !ReferenceEquals(p, null))
                .ToList();
            if (result.Count == 0)
            {
                Rules = null;
                return;
            }
            // Rules whose key trims to blank are dropped here. A blank value is kept, so a line
            // like "word|" gives a rule with an empty Value.
            var configs = result.Where(p => !ReferenceEquals(p, null) && !p.Key.IsWhiteSpace()).ToList();
            if (configs.Count == 0)
            {
                Rules = null;
                return;
            }
            Rules = configs;
        }

        /// <summary>另名：A / Rp（匹配替换）</summary>
        internal static void A(ScanModel sra) => LoadRules(sra);

        internal static string Rp(string s) => ReplaceInHtml(s);

        /// <summary>
        /// Returns blank input, or input when no rules are loaded, unchanged. Otherwise
        /// HandleHtmlText hands over the text models, and each model's OldValue is run through
        /// every rule in list order before SetValue stores it. A later rule therefore sees the
        /// output of earlier ones: with rules "a|b" then "b|c", a text "a" ends as "c".
        /// </summary>
        internal static string ReplaceInHtml(string s)
        {
            if (s.IsWhiteSpace()) return s;
            if (Rules == null || Rules.Count == 0)
            {
                return s;
            }
            return s.HandleHtmlText(rs =>
            {
                foreach (var htmlTextModel in rs)
                {
                    var value = htmlTextModel.OldValue;
                    foreach (var v in Rules)
                    {
                        value = value.ReplaceIgnoreCase(v.Key, v.Value);
                    }
                    htmlTextModel.SetValue(value);
                }
            });
        }
    }

    /// <summary>
    /// Builds snippets from the lines of file F1 and inserts a random selection of them before each
    /// occurrence of StringResources.DecodedText004.
    /// </summary>
    internal class RandomLineReplacer
    {
        /// <summary>
        /// A is the enabled flag, B the formatted snippets, C how many to pick and D a copy of F3.
        /// This stays null until Ini or Initialize runs, and ReplaceWithRandomLines treats null
        /// like a disabled state.
        /// </summary>
        static LinkInfo Settings { get; set; }

        /// <summary>另名：Ini / Rp（添加外链）</summary>
        internal static void Ini(ScanModel sra) => Initialize(sra);

        internal static string Rp(string s) => ReplaceWithRandomLines(s);

        /// <summary>
        /// Puts the disabled state in place: A false, an empty list and a count of zero.
        /// </summary>
        static void Reset()
        {
            Settings = new LinkInfo()
            {
                A = false,
                B = new List<string>(),
                C = 0,
                D = true
            };
        }

        /// <summary>
        /// Reads F1 line by line, and every failed check calls Reset, so settings from an earlier
        /// call never survive a failed reload. Each line is split on '|' with empty parts removed.
        /// The first part and the second part go into the format string DecodedText003, with an
        /// extra spaced text between them when F3 is set.
        /// </summary>
        internal static void Initialize(ScanModel sra)
        {
            if (!AppGlobals.A19)
            {
                Reset();
                return;
            }

            if (ReferenceEquals(sra, null))
            {
                Reset();
                return;
            }

            if (sra.F1.IsWhiteSpace() || !File.Exists(sra.F1))
            {
                Reset();
                return;
            }

            var words = TextFileReader.ReadTextLines(sra.F1)
                .Select(p =>
                {
                    var tuple = p.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tuple.Length == 0) return null;
                    var space = sra.F3 ? " " + StringResources.DecodedText002 : "";
                    // When a line has only one part, that part fills both format slots, so "x" is
                    // formatted like "x|x". Parts after the second are ignored.
                    var color = tuple[tuple.Length > 1 ? 1 : 0];
                    return string.Format(StringResources.DecodedText003, tuple[0],space, color);
                })
                .Where(p => !ReferenceEquals(p, null))
                .ToList();
            // With no usable lines, or a pick count F2 of zero or less, the replacer stays
            // disabled.
            if (words.Count == 0 || sra.F2 <= 0)
            {
                Reset();
                return;
            }
            Settings = new LinkInfo()
            {
                A = true,
                B = words,
                C = sra.F2,
                D = sra.F3
            };
        }

        /// <summary>
        /// Each call makes a new random choice. Ordering by a fresh Guid per element shuffles the
        /// list, and Take returns up to C snippets, or all of them when C exceeds the count. With 5
        /// snippets and C = 3, three distinct snippets are joined with spaces.
        /// </summary>
        internal static string ReplaceWithRandomLines(string s)
        {
            if (ReferenceEquals(Settings, null) || !Settings.A)
            {
                return s;
            }

            var r = Settings.B.OrderBy(p => Guid.NewGuid())
              .Take(Settings.C).ToList();
            var wordNew = string.Join(" ", r);
            // String.Replace changes every occurrence, so each marker gets the same joined text
            // put in front of it. Text without the marker comes back unchanged.
            s = s.Replace(StringResources.DecodedText004, wordNew+StringResources.DecodedText004);
            return s;
        }
    }

    /// <summary>
    /// 剔除文本中，敏感文件内的文字
    /// </summary>
    internal class SplitJoinReplacer
    {
        /// <summary>
        /// A is the enabled flag, B the words to replace, C the pool of replacement lines and D the
        /// count passed to TextHelper.Num. This stays null unless Load passes every check.
        /// </summary>
        static FilterResult Settings { get; set; }

        /// <summary>另名：A / Ar（随机替换）</summary>
        internal static void A(ScanModel md) => Load(md);

        internal static string Ar(string s) => ApplyReplacements(s);

        /// <summary>
        /// Returns the input unchanged when nothing is loaded or the filter is disabled.
        /// </summary>
        internal static string ApplyReplacements(string s)
        {
            if (ReferenceEquals(Settings, null))
            {
                return s;
            }
            if (!Settings.A) return s;
            return Remove(s, Settings.B, Settings.C, Settings.D);
        }

        /// <summary>
        /// Only the words from t1 that occur in s, found by ordinal, case-sensitive Contains, are
        /// used as separators. s is split on them and rejoined, and each gap gets its own random
        /// pick from t2. Example: s = "aXbXc" and t1 = ["X"] give the pieces a, b, c, and each of
        /// the two X positions gets an independently chosen string.
        /// </summary>
        static string Remove(string s, List<string> t1, List<string> t2, int v)
        {
            var searchTexts1 = t1.Where(p => s.Contains(p)).ToList();
            if (searchTexts1.Count == 0)
            {
                return s;
            }
            // StringSplitOptions.None keeps empty pieces, so a match at the start or end, or two
            // adjacent matches, still each get a replacement.
            var texts = s.Split(searchTexts1.ToArray(), StringSplitOptions.None).ToList();
            var sb = new StringBuilder();
            for (var i = 0; i < texts.Count; i++)
            {
                if (i > 0)
                {
                    var searchText = string.Join("", TextHelper.PickRandom(t2, TextHelper.Num(v)));
                    sb.Append(searchText);
                }
                sb.Append(texts[i]);
            }

            s = sb.ToString();

            return s;
        }

        /// <summary>
        /// Clears Settings first, so any failed check below leaves the filter off. It needs A19,
        /// two non-blank, existing file paths Q1 and Q2, Q3 above zero, at least one non-blank line
        /// in each file, and AppGlobals.A15 false.
        /// </summary>
        internal static void Load(ScanModel md)
        {
            Settings = null;
            if (!AppGlobals.A19)
            {
                return;
            }
            if (md.Q1.IsWhiteSpace() || md.Q2.IsWhiteSpace() || md.Q3 <= 0)
            {
                return;
            }

            if (!File.Exists(md.Q1) || !File.Exists(md.Q2))
            {
                return;
            }

            var ts1 = TextFileReader.ReadTextLines(md.Q1);
            var ts2 = TextFileReader.ReadTextLines(md.Q2);
            if (ts1.Count == 0 || ts2.Count == 0)
            {
                return;
            }
            //验证客户端信息
           
            if (AppGlobals.A15)
            {
                Logger.Log(LogMessages.Pl);
                return;
            }
            // Compares a substring, taken at fixed IntValues offsets from an entry of
            // AppGlobals.A8, with one character of the MD5 text of AppGlobals.A7. When they
            // differ, LogMessages.Ys is logged and Settings stays null.
            var mc = new Ckx();
            mc.McId = AppGlobals.A7;
            var md5McId = AppGlobals.A8;
            var chars = mc.McId.ToMd5().ToArray();
            var str = md5McId[IntValues.ValueNine + IntValues.ValueThree].Substring(IntValues.ValueEight, IntValues.ValueEight);
            if (str != chars[IntValues.ValueNine + IntValues.ValueThree + IntValues.ValueFive].ToString())
            {
                Logger.Log(LogMessages.Ys);
                return;
            }

            Settings = new FilterResult()
            {
                A = true,
                B = ts1,
                C = ts2,
                D = md.Q3
            };
        }
    }

    internal class RegexRemover
    {
        /// <summary>
        /// Null means no patterns, and RemoveMatches then returns its input unchanged.
        /// </summary>
        static List<Regex> Patterns { get; set; }

        /// <summary>另名：Ini / Dc（删除代码：正则）</summary>
        internal static void Ini(ScanModel r) => Initialize(r);

        internal static string Dc(string s) => RemoveMatches(s);

        private static void Reset()
        {
            Patterns = null;
        }

        /// <summary>
        /// Every failed check resets the patterns, so earlier patterns are discarded. G1 is split
        /// on "\r\n" only, so lines separated by a lone '\n' are compiled as a single pattern.
        /// </summary>
        internal static void Initialize(ScanModel r)
        {
            if (!AppGlobals.A19)
            {
                Reset();
                return;
            }
            if (r.G1.IsWhiteSpace())
            {
                Reset();
                return;
            }

            var ls = r.G1.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => !p.IsWhiteSpace())
                .Select(p => p.Trim())
                .ToList();

            if (ls.Count == 0)
            {
                Reset();
                return;
            }
            var rs = new List<Regex>();
            try
            {
                // The patterns are compiled with ignore-case and single-line options. If any line
                // fails to compile, Reset drops every pattern and DecodedText001 is logged, so one
                // bad line disables all rules.
                rs.AddRange(ls.Select(l => new Regex(l, ComparerConstants.IgnoreCaseSingleLineOptions)));
                Patterns = rs;
            }
            catch (Exception)
            {
                Reset();
                Logger.Log(StringResources.DecodedText001);
            }
        }

        /// <summary>
        /// Applies each pattern to the previous pattern's output and deletes all of its matches. A
        /// later pattern can match text that an earlier removal joined together: patterns "b" then
        /// "ac" turn "abc" into "ac" and then into "".
        /// </summary>
        internal static string RemoveMatches(string s)
        {
            if (Patterns == null || Patterns.Count == 0)
            {
                return s;
            }
            return Patterns.Aggregate(s, (current, a) => a.Replace(current, ""));
        }
    }

    internal class Encryption
    {
        /// <summary>
        /// Returns null for null or whitespace input. Otherwise it hashes the UTF-8 bytes and
        /// returns 32 lowercase hex characters.
        /// </summary>
        internal static string Md5Encrypt(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }
            var bytes = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uses the first 8 characters of sKey as ASCII bytes for both the DES key and the IV, so
        /// sKey must have at least 8 characters or Substring throws. The plaintext is encoded with
        /// Encoding.Default, and the ciphertext comes back as uppercase hex with two characters per
        /// byte.
        /// </summary>
        internal static string Encrypt(string text, string sKey)
        {
            var dp = new DESCryptoServiceProvider();
            var buffer = Encoding.Default.GetBytes(text);
            var data = Encoding.ASCII.GetBytes(sKey.Substring(0, 8));
            dp.Key = data;
            dp.IV = data;
            using (var ms = new MemoryStream())
            using (var des = new CryptoStream(ms, dp.CreateEncryptor(), CryptoStreamMode.Write))
            {
                des.Write(buffer, 0, buffer.Length);
                des.FlushFinalBlock();
                var sb = new StringBuilder();
                foreach (byte d in ms.ToArray())
                {
                    sb.AppendFormat("{0:X2}", d);
                }

                return sb.ToString();
            }
        }

        /// <summary>Other names of Encrypt / Decrypt (EncryptionHelper.EncryptDes / DecryptDes).</summary>
        internal static string EncryptDes(string text, string sKey) => Encrypt(text, sKey);

        internal static string DecryptDes(string text, string sKey) => Decrypt(text, sKey);

        /// <summary>第二个参数不用。</summary>
        internal static string Md5(string str, object encoding) => Md5Encrypt(str);

        /// <summary>
        /// Reverses Encrypt: hex pairs become bytes, and the result is decoded with
        /// Encoding.Default. A round trip therefore needs the same key prefix and the same default
        /// encoding on both sides.
        /// </summary>
        internal static string Decrypt(string text, string sKey)
        {
            DESCryptoServiceProvider dp = new DESCryptoServiceProvider();
            // Integer division ignores a trailing odd character, so "ABC" yields the single byte
            // 0xAB.
            int len = text.Length / 2;
            byte[] inputByteArray = new byte[len];
            for (int x = 0; x < len; x++)
            {
                int i = Convert.ToInt32(text.Substring(x * 2, 2), 16);
                inputByteArray[x] = (byte)i;
            }

            byte[] data = Encoding.ASCII.GetBytes(sKey.Substring(0, 8));
            dp.Key = data;
            dp.IV = data;
            var ms = new MemoryStream();
            var des = new CryptoStream(ms, dp.CreateDecryptor(), CryptoStreamMode.Write);
            des.Write(inputByteArray, 0, inputByteArray.Length);
            des.FlushFinalBlock();
            return Encoding.Default.GetString(ms.ToArray());
        }
    }

    /// <summary>
    /// Wraps a JWT.Net decoder that checks signatures with HMAC-SHA256 and validates claims against
    /// UTC time.
    /// </summary>
    internal class JwtReader
    {
        private JwtDecoder Decoder { get; }

        internal JwtReader(IJsonSerializer serializer, IBase64UrlEncoder base64UrlEncoder)
        {
            var validator = new JwtValidator(serializer, new UtcDateTimeProvider());
            Decoder = new JwtDecoder(serializer, validator, base64UrlEncoder, new HMACSHA256Algorithm());
        }

        /// <summary>
        /// Decodes with verification turned on. Any exception from parsing, signature checking or
        /// validation is swallowed, and default(T) is returned, which is null for reference types.
        /// </summary>
        internal T GetModel<T>(string token, string key)
        {
            try
            {
                return Decoder.DecodeToObject<T>(token, key, true);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }

    internal class ExtensionFilter
    {
        //过滤文件器
        static List<string> Extensions { get; set; }

        /// <summary>
        /// Clears the list when the input is blank or A19 is false. Otherwise it keeps the
        /// '|'-separated entries, lowercased and trimmed.
        /// </summary>
        internal static void LoadExtensions(string a)
        {
            if (a.IsWhiteSpace())
            {
                Extensions = null;
                return;
            }
            if (!AppGlobals.A19)
            {
                Extensions = null;
                return;
            }
            Extensions = a.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Distinct(ComparerConstants.IgnoreCaseComparer)
                .Where(p => !p.IsWhiteSpace())
                .Select(p => p.ToLower().Trim())
                .ToList();
        }

        /// <summary>
        /// Returns every response unchanged when no extensions are loaded. Otherwise GroupJoin
        /// pairs each response with the list entries equal to its lowercased, trimmed URL
        /// extension, and only responses with no matching entry are kept, so the listed extensions
        /// are the ones removed. No list entry is null, so a response with no extension is kept.
        /// </summary>
        internal static List<HttpResponseModel> FilterExtensions(List<HttpResponseModel> rs)
        {
            if (Extensions == null || Extensions.Count == 0) return rs;
            return rs.GroupJoin(Extensions, r => r.ObjectUrl.GetUrlExtension()?.ToLower().Trim(), e => e,
                    (r, temp) => new { r, temp })
                .Where(a => a.temp == null || !a.temp.Any())
                .Select(a => a.r)
                .ToList();
        }
    }

    internal class TextFileReader
    {
        internal static string ReadCssText(string path, Encoding defaultEncoding)
        {
            return File.ReadAllText(path, defaultEncoding);
        }

        internal static string ReadHtmlText(string path, Encoding defaultEncoding)
        {
            return File.ReadAllText(path, defaultEncoding);
        }

        /// <summary>
        /// Reads the whole file through FileHelper.ReadText, splits on CR and LF separately, drops
        /// blank lines and trims the rest.
        /// </summary>
        internal static List<string> ReadTextLines(string path)
        {
            return FileHelper.ReadText(path)
              .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
              .Where(p => !p.IsWhiteSpace())
              .Select(p => p.Trim())
              .ToList();
        }

        internal static List<string> Rtl(string path) => ReadTextLines(path);

        internal static string Rahs(string path, Encoding defaultEncoding) => ReadHtmlText(path, defaultEncoding);

        internal static string Racs(string path, Encoding defaultEncoding) => ReadCssText(path, defaultEncoding);

        /// <summary>
        /// Same splitting as ReadTextLines, but for a string held in memory.
        /// </summary>
        internal static List<string> SplitTextLines(string s)
        {
            return s.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
              .Where(p => !p.IsWhiteSpace())
              .Select(p => p.Trim())
              .ToList();
        }
    }

    internal class SharedState
    {
        /// <summary>
        /// One ScanModel shared by the whole process. C and IndentConfig read and write this same
        /// property, so assigning any of the three replaces it for all.
        /// </summary>
        internal static ScanModel Config { get; set; } = new ScanModel();

        /// <summary>Other name of Config.</summary>
        internal static ScanModel C { get => Config; set => Config = value; }

        /// <summary>
        /// Parsed again on every read, so changes to Config.A11 take effect at once. It returns
        /// null when A19 is false or A11 is blank, and it can return an empty list.
        /// </summary>
        internal static List<KeyValue> KeyValuePairs
        {
            get
            {
                if (!AppGlobals.A19)
                {
                    return null;
                }

                var replaceUrl = Config.A11;
                if (replaceUrl.IsWhiteSpace())
                {
                    return null;
                }

                var urls = replaceUrl.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                var kvs = new List<KeyValue>();
                foreach (var url in urls)
                {
                    // The split happens at the first '|' only, and nothing is trimmed, so "a|b|c"
                    // gives the key "a" and the value "b|c". Lines without '|' and pairs with a
                    // blank side are skipped.
                    var index = url.IndexOf('|');
                    if (index > -1)
                    {
                        var urlOld = url.Substring(0, index);
                        var urlNew = url.Substring(index + 1, url.Length - index - 1);
                        if (urlOld.IsWhiteSpace() || urlNew.IsWhiteSpace())
                        {
                            continue;
                        }
                        kvs.Add(new KeyValue() { Key = urlOld, Value = urlNew });
                    }
                }
                return kvs;
            }
        }

        internal static List<string> Hosts { get; set; } = new List<string>();

        internal static RequestSettings RequestModel { get; set; } = new RequestSettings();

        internal static string SaveDir { get; set; }

        internal static string TempSaveDir { get; set; }

        /// <summary>
        /// Host names compare without regard to case. Hs exposes this same set under another name.
        /// </summary>
        internal static HashSet<string> HostSet = new HashSet<string>(ComparerConstants.IgnoreCaseComparer);

        // 另名：IndentConfig = Config，Hs = HostSet
        internal static ScanModel IndentConfig { get => Config; set => Config = value; }

        internal static HashSet<string> Hs { get => HostSet; set => HostSet = value; }


    }

    internal class Logger
    {
        internal static List<Exception> Exceptions { get; set; } = new List<Exception>();

        internal static List<Exception> Exs { get => Exceptions; set => Exceptions = value; }

        /// <summary>
        /// Any exception is appended to Exceptions, and nothing here removes entries. The text goes
        /// to WriteHelper.Log: the message alone, or the message, then CRLF, then the exception's
        /// ToString output.
        /// </summary>
        internal static void Log(object message, Exception ex = null)
        {
            if (ex != null)
            {
                Exceptions.Add(ex);
            }
            if (ex == null)
            {
                WriteHelper.Log(message.ToString(), true);
            }
            else
            {
                WriteHelper.Log($"{message}\r\n{ex}", true);
            }
        }
    }

    internal class UrlExtractor
    {
        // 另名：Gn
        internal static bool Gn(string l, out string u) => TryExtractUrl(l, out u);

        /// <summary>
        /// Finds the DecodedText005 pattern in l, splits l on the matched text with empty pieces
        /// removed, and takes the second piece. A match at the very start leaves no empty first
        /// piece: "Xabc" gives only ["abc"] and returns false, "pXabc" gives "abc", and "pXaXb"
        /// gives just "a".
        /// </summary>
        internal static bool TryExtractUrl(string l, out string u)
        {
            u = null;
            var regimg = new Regex(StringResources.DecodedText005, ComparerConstants.IgnoreCaseSingleLineOptions);
            var m = regimg.Match(l);
            if (m.Success)
            {
                var value = m.Value;
                var uri = l.Split(new[] { value }, StringSplitOptions.RemoveEmptyEntries);
                if (uri.Length > 1)
                {
                    var u1 = uri[1];
                    if (!u1.IsWhiteSpace())
                    {
                        // After the scheme slash is repaired, a value that is still not an http
                        // URL is passed through the PathText22 format. The method returns true
                        // exactly when u ends up non-blank.
                        u1 = FixSchemeSlash(u1);
                        if (!u1.IsHttpUrl())
                        {
                            u1 = string.Format(PathTextCache.PathText22, u1);
                        }
                        u = u1;
                    }
                }
            }
            return !u.IsWhiteSpace();
        }

        /// <summary>
        /// Returns "" for null. When PathText21 matches, a '/' is inserted at index 6. Otherwise
        /// the input comes back unchanged.
        /// </summary>
        internal static string FixSchemeSlash(string u)
        {
            if (ReferenceEquals(u, null)) return "";
            var regwithotp = new Regex(PathTextCache.PathText21, ComparerConstants.IgnoreCaseOptions);
            if (regwithotp.Match(u).Success)
            {
                return u.Insert(6, "/");
            }
            return u;
        }

        internal static bool TryExtractHost(string l, out string u)
        {
            u = null;
            var regchrome = new Regex(StringResources.DecodedText006, ComparerConstants.IgnoreCaseSingleLineOptions);
            var m = regchrome.Match(l);
            if (m.Success)
            {
                var value = m.Value;
                var uri = l.Split(new[] { value }, StringSplitOptions.RemoveEmptyEntries);
                if (uri.Length > 1)
                {
                    var u1 = uri[1];
                    if (!u1.IsWhiteSpace())
                    {
                        if (!u1.IsHttpUrl())
                        {
                            u1 = "http://" + u1;
                        }
                        var uri1 = StringExtensions2.ToUri(u1);
                        if (uri1 != null)
                        {
                            u = uri1.Host + "/";
                        }
                    }
                }
            }
            return !u.IsWhiteSpace();
        }
    }

    internal class DirectoryNaming
    {
        private static readonly Regex CleanRegex = new Regex(StringResources.DecodedText007, ComparerConstants.IgnoreCaseSingleLineOptions);

        // 另名：Gdn = GetDomainDirName，Gsd = GetUniqueSaveDir，Gtd = GetTaskDirName
        internal static string Gdn(string domain) => GetDomainDirName(domain);

        internal static string Gsd(string dir) => GetUniqueSaveDir(dir);

        internal static string Gtd(string dir) => GetTaskDirName(dir);

        /// <summary>
        /// Returns "" for blank input. Otherwise it deletes CleanRegex matches and trims spaces, CR
        /// and LF, but not tabs, from both ends.
        /// </summary>
        internal static string CleanText(string a)
        {
            if (a.IsWhiteSpace())
            {
                return "";
            }
            return CleanRegex.Replace(a, "")
                .Trim(new[] { ' ', '\r', '\n' });
        }

        /// <summary>
        /// Prefixes the domain with a name chosen by AppState.CurrentDateEntry, joined by "_",
        /// after invalid characters are removed from the domain.
        /// </summary>
        internal static string GetDomainDirName(string domain)
        {
            string suffix;
            switch (AppState.CurrentDateEntry)
            {
                case DateEntry.News:
                    suffix = ResourceStrings.DecodedText06;
                    break;
                case DateEntry.Obj:
                    suffix = ResourceStrings.DecodedText07;
                    break;
                case DateEntry.News58:
                    suffix = UrlAndFolderNames.News58DirName;
                    break;
                case DateEntry.NewsQqHao:
                    suffix = UrlAndFolderNames.QqHaoDirName;
                    break;
                case DateEntry.HtmlPromulgate:
                    suffix = CrawlTexts.HtmlDirName;
                    break;
                case DateEntry.HtmlPromulgateTm:
                    suffix = CrawlTexts.HtmlTmDirName;
                    break;
                case DateEntry.Baidu:
                    suffix = CrawlTexts.BaiduDirName;
                    break;
                default:
                    suffix = ResourceStrings.DecodedText08;
                    break;
            }

            return $"{suffix}_{domain.ToExcludeInvalidCharacters()}";
        }

        /// <summary>
        /// The chosen folder name is kept in a text file built from BaseFolder and TempSaveDir.
        /// While RewriteState.IsActive, a stored name is reused if that folder still exists under
        /// RootPath. Otherwise RootPath\dir, RootPath\dir_2, dir_3 and so on are probed until one
        /// is free. The suffix starts at 2, so dir with x and x_2 taken gives x_3. The name is
        /// written back for the next call, but the folder is not created here.
        /// </summary>
        internal static string GetUniqueSaveDir(string dir)
        {
            var saveDir = string.Empty;
            //临时文件缓存
            var tempDir = string.Format(TextDictionary.ConstantText70, AppState.BaseFolder, SharedState.TempSaveDir);
            tempDir.CreateDirByFilePath();
            if (RewriteState.IsActive && File.Exists(tempDir))
            {
                saveDir = File.ReadAllText(tempDir, Encoding.UTF8);
                if (Directory.Exists($"{AppState.RootPath.TrimEndSlashExt()}\\{saveDir}"))
                {
                    return saveDir;
                }
            }
            var num = 1;
            var t = $"{AppState.RootPath.TrimEndSlashExt()}\\{dir}";
            while (Directory.Exists(t))
            {
                num++;
                t = $"{AppState.RootPath.TrimEndSlashExt()}\\{dir}_{num}";
            }
            saveDir = num == 1 ? dir : $"{dir}_{num}";
            // The old record is deleted before the new name is written.
            if (File.Exists(tempDir))
            {
                FileHelper.DeleteFile(tempDir, true);
            }
            File.WriteAllText(tempDir, saveDir, Encoding.UTF8);
            return saveDir;
        }

        /// <summary>
        /// The news, HTML and Baidu entries all return the same fixed path under WebsiteFolder. Obj
        /// probes for a free folder under BaseFolder with suffixes starting at _1, unlike
        /// GetUniqueSaveDir: if _1 exists, the result ends in _2. Any other entry ignores dir and
        /// returns a 32-character hex Guid.
        /// </summary>
        internal static string GetTaskDirName(string dir)
        {
            string ulr;
            var dirNew = $@"{UrlAndFolderNames.WebsiteFolder}\{DownloadTexts.TaskFolderPrefix}{dir}";
            switch (AppState.CurrentDateEntry)
            {
                case DateEntry.News:
                case DateEntry.News58:
                case DateEntry.NewsQqHao:
                case DateEntry.HtmlPromulgate:
                case DateEntry.HtmlPromulgateTm:
                case DateEntry.Baidu:
                    ulr = dirNew;
                    break;
                case DateEntry.Obj:
                    var num = 1;
                    var host = $"{AppState.BaseFolder}{dirNew}_{num}";
                    while (Directory.Exists(host))
                    {
                        num++;
                        host = $"{AppState.BaseFolder}{dirNew}_{num}";
                    }

                    ulr = $"{dirNew}_{num}";
                    break;
                default:
                    ulr = Guid.NewGuid().ToString("N");
                    break;
            }
            return ulr;
        }
    }

    internal class UrlHelper
    {
        /// <summary>
        /// Matches a single backslash. GetPath uses it to turn backslashes into forward slashes.
        /// </summary>
        private static readonly Regex Reg = new Regex(@"\\");

        private static readonly Regex RegDir = new Regex(PathTextCache.PathText18, ComparerConstants.IgnoreCaseSingleLineOptions);

        /// <summary>
        /// Returns everything from the first '#' to the end, "#" included, so "a.html#top" gives
        /// "#top". Returns "" when there is no '#' or the input is blank.
        /// </summary>
        internal static string GetUrlFragment(string url)
        {
            if (url.IsWhiteSpace())
            {
                return "";
            }
            var index = url.IndexOf("#", StringComparison.OrdinalIgnoreCase);
            if (index == -1)
            {
                return "";
            }
            return url.Substring(index, url.Length - index);
        }

        static string CachedStoragePath { get; set; }

        /// <summary>
        /// Starts from "/" and "404", which are returned unchanged when the URL, after
        /// RemoveSecondPattern, does not parse. When header file names are enabled and one is
        /// supplied, it replaces the URL path as the source of both the folder and the name.
        /// </summary>
        internal static void GetFileNameAndPath(string url, out string filePath, out string fileName, string defaultName, ResourceType typeEnum, string fileHeaderName)
        {
            filePath = "/";
            fileName = "404";
            var uri = StringExtensions2.ToUri(PatternStripper.RemoveSecondPattern(url));
            if (uri == null)
            {
                return;
            }

            var absolutePath = AppGlobals.UseHeaderFileName && !fileHeaderName.IsWhiteSpace()
                ? fileHeaderName
                : uri.AbsolutePath;
            //文件夹的目录
            filePath = GetPath(absolutePath);
            //文件名
            fileName = Path.GetFileNameWithoutExtension(absolutePath);

            //url指向页面，则加上参数
            var extension = Path.GetExtension(absolutePath)??"";
            // For the four page extensions in ConstantText80 to ConstantText83, the query items
            // are joined with "_" and appended after a '-'. The '-' is left out when either side
            // is blank. The result is URL-decoded and its slashes become '_', so with the name
            // "list" and the items "a" and "b" the name becomes "list-a_b".
            if (extension.IsEquals(TextDictionary.ConstantText80) || extension.IsEquals(TextDictionary.ConstantText81) || extension.IsEquals(TextDictionary.ConstantText82) || extension.IsEquals(TextDictionary.ConstantText83))
            {
                var queryStr = string.Join("_", uri.ToQueryList());
                //加上参数
                if (queryStr.Any())
                {
                    fileName = HttpUtility.UrlDecode(fileName + (fileName.IsWhiteSpace() || queryStr.IsWhiteSpace() ? "" : "-") + queryStr);
                    fileName = fileName?.Replace('/', '_').Replace('\\', '_');
                }
            }
         
            // The blank check runs before truncation, so a long defaultName is also cut to 256
            // characters.
            if (fileName.IsWhiteSpace()) fileName = defaultName;

            if (fileName.Length > 256)
            {
                fileName = fileName.Substring(0, 256);
            }

            // For scripts, the parsed folder is kept when PatternStripper.IsSecondary is set, and
            // it becomes "/" when AppState.JsInRootFolder is set. Only non-script types can be
            // moved into the per-type folder from ConfigSnapshot.
            if (typeEnum == ResourceType.Js) //如果是Js文件,并且配置仅获取html，则直接忽略
            {
                if (PatternStripper.IsSecondary)
                {
                    return;
                }
                if (AppState.JsInRootFolder)
                {
                    filePath = "/";
                    return;
                }
            }
            else if (AppState.DropOriginalFolders) //不保留原文件目录
            {
                var dir = ConfigSnapshot.GetValueForType(typeEnum);
                if (!dir.IsWhiteSpace())
                {
                    filePath = dir;
                }
            }
        }

        /// <summary>
        /// Returns "/" for blank input, or always for Baidu when BaiduFilesInRoot is set. Otherwise
        /// it removes RegDir matches, collapses "//", takes the directory part, converts
        /// backslashes, URL-decodes it, removes dot segments and adds a trailing '/'. Any exception
        /// along the way also gives "/".
        /// </summary>
        internal static string GetPath(string absolutePath)
        {
            if (absolutePath.IsWhiteSpace())
            {
                return "/";
            }

            absolutePath = RegDir.Replace(absolutePath, "").Replace("//", "/");
            if(AppState.CurrentDateEntry == DateEntry.Baidu)
            {
                if(AppState.BaiduFilesInRoot)
                {
                    return "/";
                }
            }
            string filePath;
            try
            {
                filePath = System.IO.Path.GetDirectoryName(absolutePath);
                if (String.IsNullOrWhiteSpace(filePath)) filePath = "/";
                else
                {
                    filePath = RemoveDotSegments(HttpUtility.UrlDecode(Reg.Replace(filePath, "/")));
                    if (!filePath.EndsWith("/"))
                    {
                        filePath += "/";
                    }
                }
            }
            catch (Exception)
            {
                filePath = "/";
            }
            return filePath;
        }

        /// <summary>
        /// Drops empty segments and segments made only of dots and spaces, and does not resolve
        /// them, so "/a/../b" becomes "/a/b". The result always starts with a single '/'.
        /// </summary>
        private static string RemoveDotSegments(string path)
        {
            var segments = (path ?? "")
                .Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p.Trim(' ', '.').Length > 0);
            return "/" + string.Join("/", segments);
        }

        internal static bool RepairUrl(string url, out string newUrl)
        {
            
            if (url.IsStartsWith("www."))
            {
                //缺少协议头并以www开始	//www.test.com/	//www.test.com/1.js
                newUrl = "//" + url;
                return true;
            }

            //错误的协议头并以http//	http://
            if (url.IsStartsWith("http//"))
            {
                var regHttps = new Regex("^http//", ComparerConstants.IgnoreCaseOptions);
                newUrl = regHttps.Replace(url, UrlAndFolderNames.HttpPrefix);
                return true;
            }

            if (url.IsStartsWith("https//"))
            {
                var regHttps = new Regex("^https//", ComparerConstants.IgnoreCaseOptions);
                newUrl = regHttps.Replace(url, UrlAndFolderNames.HttpsPrefix);
                return true;
            }

            //缺少协议头的：http://三斜线
            if (url.IsStartsWith("http:"))
            {
                var regHttp = new Regex("^http:(?=[^/])", ComparerConstants.IgnoreCaseOptions);
                if (regHttp.IsMatch(url))
                {
                    newUrl = regHttp.Replace(url, UrlAndFolderNames.HttpPrefix);
                    return true;
                }
            }

            if (url.IsStartsWith("https:"))
            {
                var regHttps = new Regex("^https:(?=[^/])", ComparerConstants.IgnoreCaseOptions);
                if (regHttps.IsMatch(url))
                {
                    newUrl = regHttps.Replace(url, UrlAndFolderNames.HttpsPrefix);
                    return true;
                }
            }

            if (url.IsStartsWith("://"))
            {
                newUrl = url.Replace("://", "//");
                return true;
            }

            newUrl = null;
            return false;
        }

        private static readonly Regex RegBase64 = new Regex(StringResources.DecodedText008, ComparerConstants.IgnoreCaseOptions);

        internal static bool IsBase64Image(string content)
        {
            return RegBase64.IsMatch(content);
        }

        /// <summary>
        /// Computed once and cached after the first non-blank result, so later changes to
        /// DeviceHash are not seen. It joins the PrimaryCodeDecoder pieces around DefaultDirectory,
        /// or around a fallback when DeviceHash is blank.
        /// </summary>
        internal static string StoragePath
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(CachedStoragePath)) return CachedStoragePath;
                var dd = DefaultDirectory;
                if (String.IsNullOrWhiteSpace(dd))
                {
                    dd = PrimaryCodeDecoder.RepeatFirstCharacter();
                }

                CachedStoragePath = PrimaryCodeDecoder.DecodeSecondSet() + dd + PrimaryCodeDecoder.DecodeFirstCharacter();
                return CachedStoragePath;
            }
        }

        /// <summary>
        /// Joins RootPath, without its trailing slash, and SaveDir with a backslash. Without a root
        /// it returns SaveDir, or "" when SaveDir is null.
        /// </summary>
        internal static string GetSaveDirPath()
        {
            if (!String.IsNullOrWhiteSpace(AppState.RootPath)) return AppState.RootPath.TrimEndSlashExt() + "\\" + SharedState.SaveDir;
            return SharedState.SaveDir ?? "";
        }

        /// <summary>
        /// Reads DeviceFingerprint.DeviceHash on every access, with no caching.
        /// </summary>
        internal static string DefaultDirectory => DeviceFingerprint.DeviceHash;
    }

    internal static class StringExtensions
    {
        private static readonly Regex StripRegex = new Regex(TagFragments.BreakOrTabPattern);

        /// <summary>
        /// Returns null or blank input as is. Otherwise it deletes every BreakOrTabPattern match.
        /// </summary>
        internal static string StripMatches(this string a)
        {
            if (a.IsWhiteSpace()) return a;
            return StripRegex.Replace(a, "");
        }

        private static readonly Regex MatchRegex = new Regex(StringResources.DecodedText108, ComparerConstants.IgnoreCaseSingleLineOptions);

        /// <summary>
        /// Trims the input and returns the trimmed first MatchRegex match, or the trimmed input
        /// when nothing matches. Blank input comes back untrimmed.
        /// </summary>
        public static string ExtractFirstMatch(this string a)
        {
            if (a.IsWhiteSpace()) return a;
            a = a.Trim();
            var m = MatchRegex.Match(a);
            if (!m.Success) return a;
            return m.Value?.Trim();
        }

        internal static bool FileExists(this string a)
        {
            return File.Exists(a);
        }

        // 另名：Fe / Rsc
        internal static bool Fe(this string a) => a.FileExists();

        internal static string Rsc(this string name) => name.ToExcludeInvalidCharacters();
    }
}
