using System.Collections.Generic;
using System.Text.RegularExpressions;
using DwrUtility;

namespace Tool.Handler
{
    /// <summary>
    /// 压缩网页：按规则（ReplacementRule.A 正则，B 替换内容）替换空白和注释。
    /// pre、textarea 和 script 的内容总是原样保留（脚本中的换行可能有意义）；
    /// withStyles 为 false 时 style 的内容也原样保留。
    /// </summary>
    internal static class HtmlMinifier
    {
        private static readonly Regex KeepBlocks = new Regex(@"<(pre|textarea|script)\b[^>]*>.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex StyleBlocks = new Regex(@"<(style)\b[^>]*>.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        internal static string Minify(string html, bool withStyles, List<ReplacementRule> rules)
        {
            if (html.IsWhiteSpace() || rules == null || rules.Count == 0)
            {
                return html;
            }
            var kept = new List<KeyValue>();
            // Blocks are swapped out before the rules run, so no rule can alter them.
            html = Protect(html, KeepBlocks, kept);
            if (!withStyles)
            {
                html = Protect(html, StyleBlocks, kept);
            }
            foreach (var rule in rules)
            {
                // Rules with a null pattern are skipped. A null replacement deletes the match.
                if (rule?.A == null) continue;
                html = Regex.Replace(html, rule.A, rule.B ?? "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            foreach (var kv in kept)
            {
                html = html.Replace(kv.Key, kv.Value);
            }
            return html;
        }

        /// <summary>
        /// 把匹配的块换成不含空白的占位符，并记下原文
        /// </summary>
        private static string Protect(string html, Regex reg, List<KeyValue> kept)
        {
            return reg.Replace(html, m =>
            {
                var key = "\u0001" + kept.Count + "\u0002";
                kept.Add(new KeyValue(key, m.Value));
                return key;
            });
        }
    }
}
