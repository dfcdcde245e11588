/*
 * Holds three static rewrite stages; each has a loader that takes a ScanModel and checks
 * AppGlobals.A19 before its apply method does any work. LineEndingWriter, when m.U1 is set,
 * appends CRLF to text and hands file-change checks to FileHelper.NewFileMd5. RuleReplacer reads a
 * keyword file and a snippet file. It then puts randomly picked snippet lines in front of each
 * keyword occurrence, using GUID markers to locate them. RandomClassInjector selects nodes with
 * the selectors listed in m.R2 and gives them random LookupText01 values or classes, with lengths
 * drawn from m.R5 to m.R6.
 */
namespace Tool.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using HtmlAgilityPack;
    using MassTransit;
    using Tool.Models;
    using DwrUtility;
    using DwrUtility.Randoms;

    internal class LineEndingWriter
    {
        #region 全局变量

        static bool Enabled { get; set; }

        /// <summary>另名：A / B1 / B2（修改文件）</summary>
        internal static void A(ScanModel m) => Load(m);

        internal static string B1(string s) => AppendNewline(s);

        internal static bool B2(string p, string np) => IsFileChanged(p, np);

        #endregion

        #region 初始化

        internal static void Load(ScanModel m)
        {
            // Starts disabled, so a null model or any failed check leaves both apply methods
            // passing input through unchanged.
            Enabled = false;
            if (m == null)
            {
                return;
            }

            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            if (!m.U1)
            {
                return;
            }

            Enabled = true;
        }

        #endregion

        #region 完整文档

        internal static string AppendNewline(string s)
        {
            if (!Enabled)
            {
                return s;
            }

            return s + "\r\n";
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// While disabled this reports no change and does not call FileHelper.
        /// </summary>
        internal static bool IsFileChanged(string p, string np)
        {
            if (!Enabled)
            {
                return false;
            }

            return FileHelper.NewFileMd5(p, np);
        }

        #endregion
    }

    internal class RuleReplacer
    {
        #region 全局变量

        static ReplacementRules Rules { get; set; }

        /// <summary>另名：A / B（查找插入）</summary>
        internal static void A(ScanModel md) => LoadRules(md);

        internal static string B(string s) => ProtectText(s);

        #endregion

        #region 初始化

        internal static void LoadRules(ScanModel md)
        {
            // Cleared first, so ProtectText returns text unchanged whenever loading stops early.
            Rules = null;
            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            // Requires both file paths and a positive D3. D3 is later passed to TextHelper.Num to
            // choose how many lines of the second file are picked at each occurrence.
            if (md.D1.IsWhiteSpace() || md.D2.IsWhiteSpace() || md.D3 <= 0)
            {
                return;
            }

            if (!File.Exists(md.D1) || !File.Exists(md.D2))
            {
                return;
            }

            List<string> l1 = TextFileReader.Rtl(md.D1);
            List<string> l2 = TextFileReader.Rtl(md.D2);
            if (l1.Count == 0 || l2.Count == 0)
            {
                return;
            }

            //验证时间戳
            if (Tool.Models.AppGlobals.A15)
            {
                Logger.Log(LogMessages.Pl, null);
                return;
            }

            if (!Tool.Models.AppGlobals.A9.OrderBy(p => p.Id.ToSqlGuid()).ToList()[IntValues.ValueFive].Id.ToNewId().Timestamp.Ticks.ToString().IsContains(TextEntrySource.GetGs[IntValues.ValueFive]))
            {
                Logger.Log(LogMessages.Ys, null);
                return;
            }

            Rules = new ReplacementRules
            {
                A = true,
                B = l1.Select(p => new KeyValue
                {
                    Key = p,
                    Value = string.Format("{0}{1:N}{2}", HtmlSnippets.MarkerStart, Guid.NewGuid(), HtmlSnippets.MarkerEnd)
                }).ToList(),
                C = l2,
                D = md.D3
            };
        }

        #endregion

        #region 完整文档

        internal static string ProtectText(string s)
        {
            if (Rules == null)
            {
                return s;
            }

            if (!Rules.A)
            {
                return s;
            }

            return Transform(s, Rules.B, Rules.C, Rules.D);
        }

        #endregion

        #region 私有变量

        /// <summary>
        /// Matches any marker built in LoadRules whatever its GUID, in text order, which lets
        /// Transform pair the i-th match with the i-th split point.
        /// </summary>
        static readonly Regex MarkerRegex = new Regex(HtmlSnippets.MarkerStart + HtmlSnippets.MarkerIdPattern + HtmlSnippets.MarkerEnd, RegexOptions.Singleline);

        #endregion

        #region 完整文档

        private static string Transform(string s, List<KeyValue> t1, List<string> t2, int v)
        {
            // Only keys that occur in s are used, and s is returned untouched when none occur.
            List<KeyValue> l = t1.Where(p => s.Contains(p.Key)).ToList();
            if (l.Count == 0)
            {
                return s;
            }

            // Keys are swapped for markers and the text is split on the markers. Random snippet
            // text is placed before the i-th marker, which is then re-appended, and at the end
            // markers are turned back into keys. For example, with key "cat" and s = "a cat b": s
            // becomes "a M b", the parts are ["a ", " b"] with one match, and the result is "a " +
            // R + "cat b".
            foreach (KeyValue item in l)
            {
                s = s.Replace(item.Key, item.Value);
            }
            var matches = MarkerRegex.Matches(s);
            var sp = s.Split(l.Select(p => p.Value).ToArray(), StringSplitOptions.None).ToList();
            var sb = new StringBuilder();
            for (int i = 0; i < sp.Count; i++)
            {
                sb.Append(sp[i]);
                if (matches.Count > i)
                {
                    // Snippet text is drawn again for every occurrence, so two occurrences of the
                    // same key usually get different insertions.
                    var nus = String.Join("", TextHelper.PickRandom(t2, TextHelper.Num(v)));
                    sb.Append(nus + matches[i].Value);
                }
            }

            s = sb.ToString();

            foreach (KeyValue item in l)
            {
                s = s.Replace(item.Value, item.Key);
            }

            return s;
        }

        #endregion
    }

    internal class RandomClassInjector
    {
        #region 全局变量

        static ClassRules Rules { get; set; }

        /// <summary>另名：A / B（标签添加属性：随机 id/class）</summary>
        internal static void A(ScanModel m) => Load(m);

        internal static void B(ref HtmlDocument doc) => ApplyRandomClasses(ref doc);

        #endregion

        #region 初始化

        internal static void Load(ScanModel m)
        {
            // Cleared first, so ApplyRandomClasses does nothing if any check fails.
            Rules = null;
            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            if (!m.R1)
            {
                return;
            }

            // Selectors are split on '|', trimmed, lowercased and deduplicated; an all-empty list
            // disables the feature.
            List<string> keys = m.R2.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim().ToLower()).Distinct().ToList();
            if (keys.Count == 0)
            {
                return;
            }

            // R3 and R4 choose the action: 1 sets only the LookupText01 attribute, 2 only adds a
            // class, and 3 mixes both. When neither is set, nothing is loaded.
            int action;
            if (m.R3 && !m.R4)
            {
                action = 1;
            }
            else if (!m.R3 && m.R4)
            {
                action = 2;
            }
            else if (m.R3 && m.R4)
            {
                action = 3;
            }
            else
            {
                return;
            }

            // R5 to R6 is an inclusive length range. D stores R6 + 1 because Random.Next excludes
            // its upper bound. For example, R5 = 4 and R6 = 8 give names 4 to 8 characters long.
            if (m.R5 <= 0 || m.R5 > m.R6)
            {
                return;
            }

            Rules = new ClassRules
            {
                A = keys,
                B = action,
                C = m.R5,
                D = m.R6 + 1,
                E = new Random()
            };
        }

        #endregion

        #region 完整文档

        internal static void ApplyRandomClasses(ref HtmlDocument doc)
        {
            if (Rules == null)
            {
                return;
            }

            foreach (var item in Rules.A)
            {
                var hncc = doc.QuerySelectorAll(item);
                foreach (HtmlNode hnc in hncc)
                {
                    string s = NextRandomName();
                    if (Rules.B == 1)
                    {
                        // Action 1 never overwrites an existing attribute. Such nodes keep their
                        // value and the generated name is discarded.
                        if (hnc.GetAttributes(TextCatalog.LookupText01).FirstOrDefault() == null)
                        {
                            hnc.SetAttributeValue(TextCatalog.LookupText01, s);
                        }
                    }
                    else if (Rules.B == 2)
                    {
                        hnc.AddClass(s);
                    }
                    else if (Rules.B == 3)
                    {
                        // Random.Next(1, 3) returns 1 or 2, so about half the nodes take this
                        // branch: they get the attribute if it is missing, otherwise a class. The
                        // other half always get a class.
                        if (Rules.E.Next(1, 3) == 1)
                        {
                            if (hnc.GetAttributes(TextCatalog.LookupText01).FirstOrDefault() != null)
                            {
                                hnc.AddClass(s);
                            }
                            else
                            {
                                hnc.SetAttributeValue(TextCatalog.LookupText01, s);
                            }
                        }
                        else
                        {
                            hnc.AddClass(s);
                        }
                    }
                }
            }
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Reads the shared Random and the length bounds from Rules, so it may only run after Load
        /// has set Rules.
        /// </summary>
        static string NextRandomName()
        {
            return RandomHelper.GetRandomString(
                Rules.E.Next(Rules.C, Rules.D),
                new[] { RandomEnum.Lowercase, RandomEnum.Number }
            );
        }

        #endregion
    }
}
