/*
 * Prepares HTML for per-fragment text work and reassembles it afterwards. Tokenize swaps tag
 * matches for unique placeholder ids, wraps the string in a sentinel id, then pulls text fragments
 * from the result. FilterAndDistinct settles fragments needing no work and returns one fresh node
 * per distinct decoded text. RestorePlaceholders substitutes each fragment's result and turns
 * every id back into its tag. ExtractFormatAttributes separately turns one attribute value into a
 * "{0}" template.
 */
using DwrUtility;
using DalsaVel;
using HttpUtility = System.Web.HttpUtility;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Tool.Models;

namespace Tool.Common
{
    internal class TextProcessor
    {
        #region __虚假span关键字

        #region __正则表达式

        private static readonly Regex RegDsp = new Regex(StringResources.DecodedText011, ComparerConstants.IgnoreCaseSingleLineOptions);

        private static readonly Regex RegDspt = new Regex(StringResources.DecodedText012, ComparerConstants.IgnoreCaseSingleLineOptions);

        private static readonly Regex RegDspRn = new Regex(StringResources.DecodedText013, ComparerConstants.IgnoreCaseSingleLineOptions);

        // 另名：Kd / Ts / Dl / Rb（翻译）
        internal static List<AttributeEntry> Kd(string s) => ExtractFormatAttributes(s);
        internal static List<TextNode> Ts(ref string html, out List<TagPlaceholder> map) => Tokenize(ref html, out map);
        internal static List<TextNode> Dl(List<TextNode> rs) => FilterAndDistinct(rs);
        internal static void Rb(ref string html, List<TextNode> texts, List<TagPlaceholder> map, Func<TextNode, string> fi) => RestorePlaceholders(ref html, texts, map, fi);

        #endregion

        #region __去重后· 不存在空原文后其他都是需要翻译的[标记为需要翻译]
        internal static List<TextNode> FilterAndDistinct(List<TextNode> rs)
        {
            foreach (TextNode p in rs)
            {
                // Blank fragments, and fragments already carrying a non-blank TranText, are marked
                // done; blank ones get their original text as TranText.
                if (p.OriginalText.IsWhiteSpace())
                {
                    p.TranText = p.OriginalText;
                    p.IsTran = true;
                }
                else if (!p.TranText.IsWhiteSpace())
                {
                    p.IsTran = true;
                }
                else
                {
                    p.DealText = HttpUtility.HtmlDecode(p.OriginalText);

                    /* 转换html标签后 为空或者长度为1字符 都不存在句子· 家=> 会让大部分转译为主干词 存在误差
                     * eg
                     *    家常手撕鸡，教你做得酥脆入味 => 家
                     * eg
                     * ×公開日時:  2019/10/13 => :
                     */
                    if (string.IsNullOrWhiteSpace(p.DealText) || p.DealText.Length == 1)
                    {
                        p.TranText = p.OriginalText;
                        p.IsTran = true;
                    }
                }
            }

            // Only unfinished nodes remain, deduplicated by DealText as compared by IsEquals. Each
            // is copied into a new TextNode without TranText, so results written into the returned
            // list do not touch the nodes in rs.
            return rs.Where(p => !p.IsTran).ToDist((p, q) => p.DealText.IsEquals(q.DealText)).Select(p => new TextNode
            {
                RepText = p.RepText,
                OriginalText = p.OriginalText,
                DealText = p.DealText,
                IsTran = false
            }).ToList();
        }
        #endregion

        #region __处理Html中的
        internal static void RestorePlaceholders(ref string html, List<TextNode> texts, List<TagPlaceholder> map, Func<TextNode, string> fi)
        {
            // Fragments are restored before tags because each RepText was captured from the
            // placeholder string and may contain ids; swapping ids back first could stop those
            // fragment replacements from matching.
            foreach (TextNode m in texts)
            {
                html = html.Replace(m.RepText, fi(m));
            }
            foreach (TagPlaceholder p in map)
            {
                // This also turns both copies of the sentinel id added by ReplaceTags into
                // StringResources.Du.
                html = html.Replace(p.Id, p.Tag);
            }
        }

        internal static List<TextNode> Tokenize(ref string html, out List<TagPlaceholder> map)
        {
            // Tags are replaced first, so RegDsp runs against the string with placeholder ids in
            // place of those tags.
            map = ReplaceTags(ref html);
            return ExtractTexts(ref html);
        }


        #region __去虚假span获取TextNode
        private static List<TextNode> ExtractTexts(ref string s)
        {
            List<TextNode> texts = new List<TextNode>();

            foreach (Match match in RegDsp.Matches(s))
            {
                string m1 = match.Value;

                Match match1 = RegDspt.Match(m1);

                // A fragment is kept only if RegDspt finds non-blank content in the outer match.
                // RegDspRn matches are then removed and ASCII and full-width spaces trimmed, while
                // RepText keeps the whole outer match for later replacement.
                if (match1.Success && !match1.Value.Trim().IsWhiteSpace())
                {
                    string m2 = RegDspRn.Replace(match1.Value, "");

                    texts.Add(new TextNode { RepText = m1, OriginalText = m2.Trim(new char[] { ' ', '　' }) });
                }
            }

            // Identical outer matches collapse into one node, since one string.Replace in
            // RestorePlaceholders covers every occurrence.
            return texts.ToDist((p, q) => p.RepText.IsEquals(q.RepText)).ToList();
        }
        #endregion

        #region __去Html标签
        private static List<TagPlaceholder> ReplaceTags(ref string s)
        {
            List<TagPlaceholder> ls = new List<TagPlaceholder>();

            ls.AddRange(ReplaceTagMatches(ref s, StringResources.DecodedText014));
            ls.AddRange(ReplaceTagMatches(ref s, StringResources.DecodedText015));
            ls.AddRange(ReplaceTagMatches(ref s, StringResources.DecodedText016));
            ls.AddRange(ReplaceTagMatches(ref s, StringResources.DecodedText017));

            TagPlaceholder tl = new TagPlaceholder { Tag = StringResources.Du, Id = $"{StringResources.DecodedText010}{Guid.NewGuid():N}{StringResources.DecodedText009}" };
            ls.Add(tl);

            s = tl.Id + s + tl.Id;

            return ls;
        }

        private static List<TagPlaceholder> ReplaceTagMatches(ref string s, string t)
        {
            Regex reg = new Regex(t, ComparerConstants.IgnoreCaseSingleLineOptions);

            MatchCollection matchs = reg.Matches(s);

            List<string> ms = new List<string>();

            foreach (Match m in matchs)
            {
                ms.Add(m.Value);
            }

            // Duplicate matches share one id and string.Replace swaps every occurrence. Later
            // patterns in ReplaceTags run on text already holding ids from earlier ones, so the
            // pattern order matters.
            List<TagPlaceholder> tl = ms.Distinct().Select(p => new TagPlaceholder
            {
                Tag = p,
                Id = $"{StringResources.DecodedText010}{Guid.NewGuid():N}{StringResources.DecodedText009}"
            }).ToList();

            foreach (TagPlaceholder ps in tl)
            {
                s = s.Replace(ps.Tag, ps.Id);
            }

            return tl;
        }
        #endregion

        #endregion

        #region __解析kd属性宣传名[如果含有span则还原宣传的值用{0}占位]
        internal static List<AttributeEntry> ExtractFormatAttributes(string s)
        {
            HtmlDocument ht = new HtmlDocument();

            ht.LoadHtml(s);

            var vs = ht.QuerySelectorAll(StringResources.DecodedText018);
            List<AttributeEntry> ls = new List<AttributeEntry>();
            foreach (HtmlNode m in vs)
            {
                var p = m.Attributes[StringResources.DecodedText019];
                // For each element whose first checked attribute equals either value and whose
                // second attribute is non-blank, the outer HTML is recorded before and after that
                // attribute is set to "{0}". Only the parsed document changes, not s.
                if (p != null && (p.Value.IsEquals(StringResources.DecodedText020) || p.Value.IsEquals(StringResources.DecodedText021)))
                {
                    var p1 = m.Attributes[StringResources.DecodedText022];
                    if (p1 != null && !p1.Value.IsWhiteSpace())
                    {
                        string m1 = m.OuterHtml, m2 = p1.Value;

                        p1.Value = "{0}";

                        string m3 = m.OuterHtml;

                        ls.Add(new AttributeEntry { Meta = m1, Cv = m2, TranMeta = m3 });
                    }
                }
            }

            return ls;
        }
        #endregion

        #endregion
    }
}
