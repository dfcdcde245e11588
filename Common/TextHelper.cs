/*
 * Provides string helpers: regex escaping, removal of comment matches, two-way character
 * substitution, random picking from a list, and a small count mapping.
 */
using DwrUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tool.Common
{
    internal class TextHelper
    {
        internal static string BuildPattern(string s, string cs, bool b) 
        {
            var chs = cs.ToCharArray().ToList();
            if (b) chs.RemoveAll(p => p == '|');
            // Any character found in cs gets a leading backslash. For example, s="a.b|c" with
            // cs=".|" and b=false gives a\.b\|c.
            var lis = s.ToCharArray().Select(c => chs.Contains(c) ? string.Format(@"\{0}", c) : c+"").ToList();
            if (!b) return string.Join("", lis);
            // With b=true, '|' is left unescaped and used as the split point, so the same input
            // becomes (a\.b)|(c), an alternation of groups.
            var lis1 = string.Join("", lis).Split('|').Select(p => "("+p+")").ToList();
            return string.Join("|", lis1);
        }

        /// <summary>
        /// Does the same escaping as BuildPattern with b=false.
        /// </summary>
        internal static string Rec(string s, string cs) 
        {
            var chs = cs.ToCharArray().ToList();
            var lis = s.ToCharArray().Select(c => chs.Contains(c) ? string.Format(@"\{0}", c) : c+"").ToList();
            return string.Join("", lis);
        }

        private static readonly Regex RegCom = new Regex(HtmlSnippets.CommentPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        private static readonly Regex RegComIf = new Regex(HtmlSnippets.ConditionalCommentPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        private static readonly Regex RegRn = new Regex(HtmlSnippets.BlankLinesPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        /// <summary>
        /// Collects every RegCom match that RegComIf does not also match, then deletes each one.
        /// Replace removes every identical occurrence of that text, not just the matched position.
        /// </summary>
        internal static string RemoveMatches(string s) 
        {
            if (s.IsWhiteSpace()) return s;
            var ma = RegCom.Matches(s);
            var lis = new List<string>();
            foreach (Match m in ma) 
            {
                if (!RegComIf.IsMatch(m.Value)) lis.Add(m.Value);
            }
            foreach (var l in lis) 
            {
                s = s.Replace(l, "");
            }
            return s;
        }
        
        internal static string SubstituteChars(string s, bool st, List<Tool.Models.CharMapping> ccp) 
        {
            var lis = s.ToCharArray().Select(t => new Tool.Models.MutableChar() { Value = t }).ToList();
            // The Join runs only for its side effect: it changes the MutableChar objects in lis in
            // place, and ToList forces it to run. With st true, A is mapped to B; otherwise B is
            // mapped to A.
            if (st)
                lis.Join(ccp, p => p.Value, p => p.A, (p, q) => {
                    p.Value = q.B;
                    return p;
                }).ToList();
            else
                lis.Join(ccp, p => p.Value, p => p.B, (p, q) => {
                    p.Value = q.A;
                    return p;
                }).ToList();
            return string.Join("", lis.Select(p => p.Value));
        }
        
        internal static List<string> PickRandom(List<string> lis, int n)
        {
            // A list with n or fewer items is returned as the same instance, unshuffled.
            if (lis.Count <= n) return lis;
            var hs = new HashSet<string>();
            // Loops until n distinct values are drawn, or all of them when the list holds fewer
            // than n distinct strings.
            n = Math.Min(n, lis.Distinct().Count());
            do
            {
                var t = lis.GetRandomRecord();
                hs.Add(t);
            } while (hs.Count < n);
            return hs.ToList();
        }

        internal static int Num(int v) 
        {
            var n = 0;
            // Values 1 to 4 are returned unchanged, 5 gives a value from RandomHelper.NewValue(2,
            // 5, 2), and every other value gives 0.
            switch (v) 
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    n = v; break;
                case 5:
                    n = DwrUtility.Randoms.RandomHelper.NewValue(2, 5, 2);
                    break;
            }
            return n;
        }
    }
}
