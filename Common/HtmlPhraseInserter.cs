/*
 * Inserts phrases, read one per line from a file, at random intervals into HTML text segments and
 * into one attribute of selected elements. Load, also reachable as A, resets every static field
 * and turns insertion on only when every setting passes. Apply, also reachable as B, hands each
 * unprotected text segment to InsertPhrases through TextSegmentTransformer. It then reparses the
 * result and runs InsertPhrases again on the PathText26 attribute of the nodes matched by
 * PathText25. The state is static, so one configuration applies to every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using DwrUtility;
using DwrUtility.Randoms;
using Tool.Models;

namespace Tool.Common
{
    internal class HtmlPhraseInserter
    {
        private static bool Enabled { get; set; }
        private static List<string> Phrases { get; set; }
        private static int MinSpan { get; set; }
        private static int MaxSpan { get; set; }
        private static int CountMode { get; set; }
        private static List<Regex> Regs { get; set; }

        /// <summary>另名：A / B（随机插入）</summary>
        internal static void A(ScanModel m) => Load(m);

        internal static string B(string s) => Apply(s);

        /// <summary>
        /// Clears all state first. Any invalid setting leaves insertion off: a missing or empty
        /// phrase file, spans that are not positive or with minimum above maximum, or a count mode
        /// not defined in ItemCountOption.
        /// </summary>
        internal static void Load(ScanModel m)
        {
            Enabled = false;
            Phrases = null;
            CountMode = MaxSpan = MinSpan = 0;
            Regs = null;

            if (!AppGlobals.A19)
            {
                return;
            }

            if (m.D20.IsWhiteSpace() || !File.Exists(m.D20))
            {
                return;
            }

            // Blank lines are dropped and the rest trimmed, so a file holding only whitespace
            // counts as empty and leaves insertion off.
            var list = File.ReadAllLines(m.D20, Encoding.UTF8).Where(p => !p.IsWhiteSpace()).Select(p => p.Trim()).ToList();
            if (list.Count == 0)
            {
                return;
            }

            if (m.D21 <= 0 || m.D22 <= 0 || m.D21 > m.D22)
            {
                return;
            }

            if (m.D23 == 0)
            {
                return;
            }

            if (!EnumHelper.GetValueDescriptionDict<ItemCountOption>().ContainsKey(m.D23))
            {
                return;
            }

            Enabled = true;
            Phrases = list;
            MinSpan = m.D21;
            MaxSpan = m.D22;
            CountMode = m.D23;

            // These patterns mark the parts that insertion must not touch; FourthRegex is not in
            // this list, unlike the list PhraseInjector uses.
            Regs = new List<Regex> { RegexLibrary.FirstRegex, RegexLibrary.SecondRegex, RegexLibrary.ThirdRegex, RegexLibrary.FifthRegex };
        }

        internal static string Apply(string s)
        {
            if (!Enabled)
            {
                return s;
            }

            if (s.IsWhiteSpace())
            {
                return s;
            }

            // Text segments are rewritten first and the rebuilt markup is parsed afterwards for
            // the attribute pass; if parsing yields null, the text-only result is returned.
            return InsertIntoAttributes(TextSegmentTransformer.TransformTextSegments(s, Regs, InsertPhrases));
        }
        private static string InsertIntoAttributes(string s)
        {
            var doc = StringExtensions2.AsHtmlDocument(s);
            if (doc == null)
            {
                return s;
            }

            UpdateAttributes(doc, PathTextCache.PathText25, PathTextCache.PathText26);

            return doc.DocumentNode.OuterHtml;
        }
        private static void UpdateAttributes(HtmlDocument doc, string q, string ar)
        {
            var nodes = doc.QuerySelectorAll(q);
            if (nodes == null || nodes.Count <= 0)
            {
                return;
            }

            foreach (var item in nodes)
            {
                var att = item.Attributes[ar];

                if (att != null)
                {
                    att.Value = InsertPhrases(att.Value);
                }
            }
        }
        private static string InsertPhrases(string v)
        {
            // Both local functions are handed to ObjectExt.InsertString, which calls them to get
            // the gap lengths, drawn between MinSpan and MaxSpan, and the strings to place inside
            // v.
            int lCount() => RandomHelper.NewValue(MinSpan, MaxSpan, MinSpan);
            string replaceString() => ObjectExt.InsertString(v, lCount, () =>
            {
                // Each inserted string joins GetPhraseCount phrases drawn at random with
                // repetition, so phrases {a, b} with a count of 3 can give "aba".
                int num = GetPhraseCount();
                StringBuilder stb = new StringBuilder();
                for (int i = 0; i < num; i++)
                {
                    stb.Append(Phrases[RandomHelper.New(Phrases.Count)]);
                }

                return stb.ToString();
            });

            return replaceString();
        }
        /// <summary>
        /// Modes 1 to 4 return that fixed count and mode 5 draws one through NewValue(2, 5, 2). Any
        /// other value falls back to 1, although Load already rejects modes that ItemCountOption
        /// does not define.
        /// </summary>
        private static int GetPhraseCount()
        {
            int num = 1;
            if (CountMode == 1)
            {
                num = 1;
            }
            else if (CountMode == 2)
            {
                num = 2;
            }
            else if (CountMode == 3)
            {
                num = 3;
            }
            else if (CountMode == 4)
            {
                num = 4;
            }
            else if (CountMode == 5)
            {
                num = RandomHelper.NewValue(2, 5, 2);
            }

            return num;
        }
    }
}
