/*
 * Rewrites the text between matches of the fixed separator regex Reg and leaves protected pieces
 * untouched. Both public methods first swap each match of the given regexes for a unique
 * GUID-based key. They then split the text on Reg, change the pieces, rejoin each piece with its
 * separator match through LookupText08, and finally restore the keys. TransformTextSegments
 * applies a caller function to each non-blank piece. InsertKeyEvery spreads a key evenly across
 * all pieces through SpreadKeyAcrossTexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using DwrUtility;
using DwrUtility.Maths;
using DwrUtility.Randoms;

namespace Tool.Common
{
    /// <summary>
    /// Helper
    /// </summary>
    internal class TextSegmentTransformer
    {
        private static readonly Regex Reg = new Regex(TextCatalog.LookupText03, ComparerConstants.IgnoreCaseSingleLineOptions);

        internal static string TransformTextSegments(string s, List<Regex> regs, Func<string, string> func)
        {
            if (s.IsWhiteSpace())
            {
                return s;
            }

            if (regs == null || regs.Count == 0)
            {
                return s;
            }

            if (func == null)
            {
                return s;
            }

            var kvs = new List<KeyValue>();
            foreach (var reg in regs)
            {
                // Each regex runs on text that already holds the keys placed by earlier ones, so
                // its matches can contain those keys.
                s = ProtectMatches(s, reg, ref kvs);
            }

            // Matches and Split run on the same string, so piece i is rejoined with match i, and
            // pieces beyond the last match are appended alone.
            var matches = Reg.Matches(s);
            var split = Reg.Split(s);

            var sb = new StringBuilder();
            for (int i = 0; i < split.Length; i++)
            {
                string text = split[i];
                // Whitespace-only pieces pass through without calling func.
                if (!text.IsWhiteSpace())
                {
                    text = func(text);
                }

                sb.Append(matches.Count > i ? string.Format(TextCatalog.LookupText08, text, matches[i]) : text);
            }

            s = sb.ToString();

            kvs.Reverse();
            foreach (var kv in kvs)
            {
                s = s.Replace(kv.Key, kv.Value);
            }
            return s;
        }
        internal static string InsertKeyEvery(string s, List<Regex> regs, string key, int num)
        {
            if (s.IsWhiteSpace())
            {
                return s;
            }

            if (regs == null || regs.Count == 0 || key.IsWhiteSpace()
                || num <= 0)
            {
                return s;
            }

            var kvs = new List<KeyValue>();
            foreach (var reg in regs)
            {
                s = ProtectMatches(s, reg, ref kvs);
            }

            var matches = Reg.Matches(s);
            var list = SpreadKeyAcrossTexts(Reg.Split(s).ToList(), key, num);

            var sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                string text = list[i];
                sb.Append(matches.Count > i ? string.Format(TextCatalog.LookupText08, text, matches[i]) : text);
            }
            s = sb.ToString();

            // Reverse order, as in TransformTextSegments: an outer match is expanded before the
            // key inside it.
            kvs.Reverse();
            foreach (var kv in kvs)
            {
                s = s.Replace(kv.Key, kv.Value);
            }

            return s;
        }
        internal static List<string> SpreadKeyAcrossTexts(List<string> texts, string key, int num)
        {
            // The interval is the total length of all pieces divided by num + 1, rounded with
            // ToRoundDown and raised to at least 1. For example, 100 characters with num 4 give
            // 20, so keys go before characters 20, 40, 60 and 80.
            int mod = Convert.ToInt32(MathHelper.ToRoundDown(texts.Sum(p => p.Length) * 1.0m / (num + 1), 0));
            if (mod < 1)
            {
                mod = 1;
            }

            int a = mod;
            int n = 0;
            int s = 0;
            var list = new List<string>();
            foreach (string text in texts)
            {
                var sb = new StringBuilder();
                foreach (var c in text)
                {
                    // s counts characters across all pieces, so insertion points ignore piece
                    // borders. Short text yields fewer keys: 3 characters with num 5 give an
                    // interval of 1 and keys before characters 1 and 2 only.
                    if (a <= s)
                    {
                        if (n < num)
                        {
                            sb.Append(key);
                        }

                        n++;
                        a += mod;
                    }

                    sb.Append(c);
                    s++;
                }
                list.Add(sb.ToString());
            }
            return list;
        }

        private static string ProtectMatches(string s, Regex reg, ref List<KeyValue> kvs)
        {
            // Matches are trimmed and deduplicated, and every occurrence of each distinct value is
            // replaced by one LookupText09 key around a new GUID. The key and value pairs are
            // stored in kvs so they can be restored later.
            var ms = reg.Matches(s).Cast<Match>().Select(p => p.Value.Trim()).Distinct().ToList();
            foreach (var m in ms)
            {
                var key = string.Format(TextCatalog.LookupText09, Guid.NewGuid());
                s = s.Replace(m, key);
                kvs.Add(new KeyValue(key, m));
            }
            return s;
        }
    }
}
