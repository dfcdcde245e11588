/*
 * Gathers several independent static filters for HTML text. RewriteState and MarkerMasker take
 * flags from a ScanModel when loaded. MarkupStripper instead reads SharedState.Config on every
 * call, once SetEnabled(true) has run. MarkupStripper, TextStripper and AssetStripper remove or
 * blank regex matches in raw text. MarkerMasker renames chosen attributes on an HtmlAgilityPack
 * node into GUID-based markers, so that a later pass over the serialized text can cut the marked
 * span out. ValueExtractor scans characters by hand to find a key with the required neighbours on
 * both sides, and returns the quoted or bare value that follows it.
 */
namespace Tool.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using HtmlAgilityPack;
    using Tool.Models;
    using DwrUtility;

    internal class RewriteState
    {
        #region 全局变量

        static bool Active { get; set; }

        internal static bool IsActive
        {
            get
            {
                return Active;
            }
        }

        /// <summary>另名：A / G（断点续下）</summary>
        internal static void A(ScanModel a) => Load(a);

        internal static bool G => IsActive;

        #endregion

        #region 初始化

        /// <summary>
        /// A null model or A19 being false turns the flag off; otherwise it mirrors a.O1.
        /// </summary>
        internal static void Load(ScanModel a)
        {
            if (a == null)
            {
                Active = false;
                return;
            }

            if (!Tool.Models.AppGlobals.A19)
            {
                Active = false;
                return;
            }

            Active = a.O1;
        }

        #endregion
    }

    internal class MarkupStripper
    {
        #region 接口方法

        internal static void SetEnabled(bool c)
        {
            Enabled = c;
        }

        #endregion

        #region 初始化

        /// <summary>
        /// Changed only through SetEnabled. While it is false, Strip and ShouldStripScripts return
        /// without reading the config.
        /// </summary>
        private static bool Enabled { get; set; }

        #endregion

        #region 完整文档

        internal static string Strip(string s)
        {
            if (!Enabled)
            {
                return s;
            }

            if (s.IsWhiteSpace())
            {
                return s;
            }

            // Options are read from SharedState.Config on every call, so a config change applies
            // to the next string without a reload step.
            ScanModel m = SharedState.Config;
            if (m == null)
            {
                return s;
            }

            // Each enabled group works on the output of the one before it, in the order G2, G3,
            // G4, G5.
            if (m.G2)
            {
                s = StripHeadTags(s);
            }

            if (m.G3)
            {
                s = StripLinkTags(s);
            }

            if (m.G4)
            {
                s = StripMetaTags(s);
            }

            if (m.G5)
            {
                s = StripScriptBlocks(s);
            }

            return s;
        }

        #endregion

        #region 私有变量

        static readonly Regex Reg = new Regex(HtmlSnippets.RemovedTagsPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegIns = new Regex(TagFragments.ProcessingInstructionPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegMeta = new Regex(CrawlTexts.MetaTagPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegDc = new Regex(CrawlTexts.ScriptTagPattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegDcd = new Regex(CrawlTexts.LdJsonTypePattern, ComparerConstants.IgnoreCaseSingleLineOptions);

        #endregion

        #region 完整文档

        /// <summary>
        /// Reports the same G5 switch that Strip uses for StripScriptBlocks, under the same enabled
        /// and null-config checks.
        /// </summary>
        internal static bool ShouldStripScripts()
        {
            if (!Enabled)
            {
                return false;
            }

            ScanModel m = SharedState.Config;
            if (m == null)
            {
                return false;
            }

            if (m.G5)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Collects each Reg match containing one of the listed start fragments anywhere in its
        /// text, not only at its start. It adds each RegIns match containing the
        /// processing-instruction start, then deletes every collected string.
        /// </summary>
        internal static string StripHeadTags(string s)
        {
            MatchCollection mts = Reg.Matches(s);

            var list = new List<string>();
            foreach (var match in mts)
            {
                string js = match.ToString();

                if (IsCommentTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsNoscriptTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsIframeTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsObjectTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsEmbedTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsAppletTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsCanvasTag(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsSvgTag(js))
                {
                    list.Add(js);
                    continue;
                }
            }

            MatchCollection mtsIns = RegIns.Matches(s);

            foreach (var match in mtsIns)
            {
                string js = match.ToString();

                if (IsInstructionTag(js))
                {
                    list.Add(js);
                    continue;
                }
            }

            // Removal is by value, so every identical copy in s goes, wherever it sits. A
            // duplicate in the list is harmless because the first Replace already removed all
            // copies.
            foreach (var item in list)
            {
                s = s.Replace(item, "");
            }

            return s;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Uses the same Reg matches as StripHeadTags but keeps only those containing the link
        /// start, the stylesheet word or the base start.
        /// </summary>
        internal static string StripLinkTags(string s)
        {
            MatchCollection mts = Reg.Matches(s);

            var list = new List<string>();
            foreach (var match in mts)
            {
                string js = match.ToString();

                if (IsLinkTagKind(js))
                {
                    list.Add(js);
                    continue;
                }

                if (IsBaseTag(js))
                {
                    list.Add(js);
                    continue;
                }
            }

            foreach (var item in list)
            {
                s = s.Replace(item, "");
            }

            return s;
        }

        #endregion

        #region 完整文档

        internal static string StripMetaTags(string s)
        {
            // Removes every RegMeta match without further filtering.
            return RegMeta.Replace(s, "");
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Blocks matched by RegDc are removed unless RegDcd also matches inside them, so blocks
        /// that RegDcd recognizes are kept.
        /// </summary>
        internal static string StripScriptBlocks(string s)
        {
            MatchCollection mtsDc = RegDc.Matches(s);
            if (mtsDc.Count == 0)
            {
                return s;
            }

            var list = new List<string>();
            foreach (Match mtDc in mtsDc)
            {
                if (!RegDcd.IsMatch(mtDc.Value))
                {
                    list.Add(mtDc.Value);
                }
            }

            // Aggregate passes s through one Replace per collected block, starting from the
            // original string.
            return list.Aggregate(s, (current, item) => current.Replace(item, ""));
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Each helper in this group is a case-handling containment test, via IsContains, on one or
        /// two TagFragments values.
        /// </summary>
        internal static bool IsCommentTag(string js)
        {
            if (js.IsContains(TagFragments.CommentStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsNoscriptTag(string js)
        {
            if (js.IsContains(TagFragments.NoscriptStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsIframeTag(string js)
        {
            if (js.IsContains(TagFragments.IframeStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// A match containing only the param start fragment also counts here.
        /// </summary>
        internal static bool IsObjectTag(string js)
        {
            if (js.IsContains(TagFragments.ObjectStart) || js.IsContains(TagFragments.ParamStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsEmbedTag(string js)
        {
            if (js.IsContains(TagFragments.EmbedStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsAppletTag(string js)
        {
            if (js.IsContains(TagFragments.AppletStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// A match containing the stylesheet word counts even without the link start fragment.
        /// </summary>
        internal static bool IsLinkTagKind(string js)
        {
            if (js.IsContains(TagFragments.LinkStart) || js.IsContains(TagFragments.StylesheetWord))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsBaseTag(string js)
        {
            if (js.IsContains(TagFragments.BaseStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsCanvasTag(string js)
        {
            if (js.IsContains(TagFragments.CanvasStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsInstructionTag(string js)
        {
            if (js.IsContains(TagFragments.ProcessingInstructionStart))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region 完整文档

        internal static bool IsSvgTag(string js)
        {
            if (js.IsContains(TagFragments.SvgStart))
            {
                return true;
            }

            return false;
        }

        #endregion
    }

    internal class MarkerMasker
    {
        #region 全局变量

        static bool Enabled { get; set; }

        internal static string StartMarker { get; set; }

        internal static string EndMarker { get; set; }

        static Regex Reg { get; set; }

        #endregion

        #region 初始化

        /// <summary>另名：A / B / C（删除代码：标记的链接和脚本）</summary>
        internal static void A(ScanModel a) => Load(a);

        internal static bool B(HtmlAttribute item) => MaskAttribute(item);

        internal static string C(string s) => RemoveMarkedSections(s);

        /// <summary>
        /// When A19 is false only Enabled is reset. Markers and Reg from an earlier enabled load
        /// stay set but are not read.
        /// </summary>
        internal static void Load(ScanModel a)
        {
            if (!Tool.Models.AppGlobals.A19)
            {
                Enabled = false;
                return;
            }

            Enabled = a.G6;
            if (Enabled)
            {
                // Each load makes new GUID markers, and Reg is built from those same strings. The
                // three values must therefore be set together for RemoveMarkedSections to find
                // what MaskAttribute wrote.
                StartMarker = string.Format(TextResources.LazyText088, Guid.NewGuid());
                EndMarker = string.Format(TextResources.LazyText089, Guid.NewGuid());
                Reg = new Regex(string.Format(TextResources.LazyText090, StartMarker, EndMarker), ComparerConstants.IgnoreCaseSingleLineOptions);
            }
        }

        #endregion

        #region 接口方法

        /// <summary>
        /// Checks every attribute of the given attribute's owner node, not only the one passed in.
        /// Each attribute named LazyText086 or LazyText087 is renamed to StartMarker with EndMarker
        /// as its value. The result is true when at least one was changed.
        /// </summary>
        internal static bool MaskAttribute(HtmlAttribute item)
        {
            if (!Enabled)
            {
                return false;
            }

            HtmlAttributeCollection options = item?.OwnerNode?.Attributes;
            if (options == null)
            {
                return false;
            }

            bool yes = false;

            foreach (HtmlAttribute option in options)
            {
                if (option.Name.IsEqual(TextResources.LazyText086)
                    || option.Name.IsEqual(TextResources.LazyText087))
                {
                    option.Name = StartMarker;
                    option.Value = EndMarker;
                    yes = true;
                }
            }

            return yes;
        }

        /// <summary>
        /// Removes every span that the LazyText090 pattern builds around the two markers. Text with
        /// no masked attributes has no match and comes back the same.
        /// </summary>
        internal static string RemoveMarkedSections(string s)
        {
            if (!Enabled)
            {
                return s;
            }

            return Reg.Replace(s, "");
        }

        #endregion
    }

    internal class TextStripper
    {
        #region 接口方法

        /// <summary>
        /// Removes every ConstantText85 match only when AppGlobals.A19 and AppGlobals.E are both
        /// set and s has non-whitespace text. The regex ignores case, and '.' also matches
        /// newlines.
        /// </summary>
        internal static string StripMatches(string s)
        {
            if (!Tool.Models.AppGlobals.A19)
            {
                return s;
            }

            if (!Tool.Models.AppGlobals.E)
            {
                return s;
            }

            if (s.IsWhiteSpace())
            {
                return s;
            }

            return Reg.Replace(s, "");
        }

        #endregion

        #region 初始化

        static readonly Regex Reg = new Regex(TextDictionary.ConstantText85, RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>另名：A</summary>
        internal static string A(string s) => StripMatches(s);

        #endregion
    }

    internal class AssetStripper
    {
        #region 接口方法

        /// <summary>
        /// nf.A2 and nf.A3 choose the pattern: both set uses Reg, A2 alone RegCss, A3 alone RegJs,
        /// and neither returns s. Inside each match every RegCs hit becomes one space, and the
        /// rewritten match replaces all identical copies in s.
        /// </summary>
        internal static string StripAssets(string s, NodeSettings nf)
        {
            if (!nf.A2 && !nf.A3)
            {
                return s;
            }

            MatchCollection mc;
            if (nf.A2 && nf.A3)
            {
                mc = Reg.Matches(s);
            }
            else if (nf.A2)
            {
                mc = RegCss.Matches(s);
            }
            else if (nf.A3)
            {
                mc = RegJs.Matches(s);
            }
            else
            {
                return s;
            }

            if (mc.Count == 0)
            {
                return s;
            }

            foreach (Match mh in mc)
            {
                string r1 = RegCs.Replace(mh.Value, " ");
                s = s.Replace(mh.Value, r1);
            }

            return s;
        }

        #endregion

        #region 初始化

        static readonly Regex Reg = new Regex(StringResources.DecodedText109, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegJs = new Regex(StringResources.DecodedText110, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegCss = new Regex(StringResources.DecodedText111, ComparerConstants.IgnoreCaseSingleLineOptions);

        static readonly Regex RegCs = new Regex(StringResources.DecodedText112, ComparerConstants.IgnoreCaseSingleLineOptions);

        /// <summary>另名：A</summary>
        internal static string A(string s, NodeSettings nf) => StripAssets(s, nf);

        #endregion
    }

    internal class ValueExtractor
    {
        #region 接口方法

        /// <summary>
        /// Finds each occurrence of key k that has an Lc character to its left, past any Lcc
        /// characters, and an Rc character to its right, past any Rcc characters. It reads the
        /// value after it and collects values in text order. Whitespace s or k gives an empty list.
        /// </summary>
        internal static List<string> ExtractValues(string s, string k, ExtractOptions pm)
        {
            var list = new List<string>();

            if (s.IsWhiteSpace() || k.IsWhiteSpace())
            {
                return list;
            }

            // The character sets come from TextDictionary constants, and their roles are set by
            // the helpers. Lc and Lcc bound the left side, Rc and Rcc the right side. A1
            // characters are skipped before a value, A2 aborts it, and B1 ends a bare value.
            var md = new ParseContext
            {
                Chars = s.ToCharArray(),
                Keys = k.ToCharArray(),
                Lc = TextDictionary.ConstantText33.ToCharArray(),
                Lcc = TextDictionary.ConstantText34.ToCharArray(),
                Rc = TextDictionary.ConstantText35.ToCharArray(),
                Rcc = TextDictionary.ConstantText36.ToCharArray(),
                Rc2 = TextDictionary.ConstantText37.ToCharArray(),
                A1 = TextDictionary.ConstantText38.ToCharArray(),
                A2 = TextDictionary.ConstantText39.ToCharArray(),
                B1 = TextDictionary.ConstantText40.ToCharArray(),
                Gr = pm.Gr,
                Du = pm.Du
            };
            for (int i = 0; i < md.Chars.Length; i++)
            {
                if (!MatchesKey(md, i))
                {
                    continue;
                }

                // A key at index 0 has nothing to its left, so it is skipped; HasAssignmentBefore
                // would reject it as well.
                if (i == 0)
                {
                    continue;
                }

                if (!HasAssignmentBefore(md, i))
                {
                    continue;
                }

                if (!FindValueStart(md, i, out int ps))
                {
                    continue;
                }


                if (!ReadValue(md, ps, out string val, out ps))
                {
                    continue;
                }

                // ps is the index of the value's terminator, and the loop's i++ steps past it, so
                // scanning resumes just after the value and never matches inside it.
                i = ps;

                // Gr turns "\/" into "/". Du then passes the value through
                // ConvertHelper.UnicodeToString, after that step.
                if (md.Gr)
                {
                    val = val.Replace("\\/", "/");
                }

                if (md.Du)
                {
                    val = DwrUtility.ConvertHelper.UnicodeToString(val);
                }

                list.Add(val);
            }

            return list;
        }

        #endregion

        #region 公共算法

        /// <summary>
        /// Skips A1 characters until BeginValue sees the first real one, then collects up to the
        /// matching terminator. It returns false if an A2 character comes first or the text ends
        /// before a terminator. For example, on "ab" starting at the opening quote (if that quote
        /// is in neither A1 nor A2): Type becomes 1, a and b are kept, and the quote at offset 3
        /// ends it, giving val ab.
        /// </summary>
        private static bool ReadValue(ParseContext r, int i, out string val, out int ps)
        {
            var sb = new StringBuilder();

            var il = new ValueState
            {
                Start = false,
                Type = 0
            };

            bool success = false;
            int j;
            for (j = i; j < r.Chars.Length; j++)
            {
                if (!il.Start)
                {
                    if (!BeginValue(r, j, il, out bool add))
                    {
                        break;
                    }

                    if (add)
                    {
                        sb.Append(r.Chars[j]);
                    }

                    continue;
                }

                if (il.Type == 1)
                {
                    // A quote directly after a backslash does not end the value. Such escaped
                    // quotes are unescaped after the loop, so \" in the text comes out as ".
                    if (r.Chars[j] == '"'
                        && r.Chars[j - 1] != '\\')
                    {
                        success = true;
                        break;
                    }
                }
                else if (il.Type == 2)
                {
                    if (r.Chars[j] == '\''
                        && r.Chars[j - 1] != '\\')
                    {
                        success = true;
                        break;
                    }
                }
                else
                {
                    // A bare value stops at its first B1 character. If the text ends before one
                    // appears, success stays false and the value is not collected.
                    if (r.B1.Contains(r.Chars[j]))
                    {
                        success = true;
                        break;
                    }
                }

                sb.Append(r.Chars[j]);
            }

            if (il.Type == 1)
            {
                val = sb.ToString().Replace("\\\"", "\"");
            }
            else if (il.Type == 2)
            {
                val = sb.ToString().Replace("\\'", "'");
            }
            else
            {
                val = sb.ToString();
            }

            ps = j;
            return success;
        }

        /// <summary>
        /// Returns true to keep skipping an A1 character and false to abort on an A2 character; A1
        /// is checked first. Any other character starts the value: Type 1 for a double quote, 2 for
        /// a single quote, 3 for bare. A bare value's first character is kept via add.
        /// </summary>
        private static bool BeginValue(ParseContext r, int j, ValueState g, out bool add)
        {
            add = false;
            if (r.A1.Contains(r.Chars[j]))
            {
                return true;
            }

            if (r.A2.Contains(r.Chars[j]))
            {
                return false;
            }

            if (r.Chars[j] == '"')
            {
                g.Type = 1;
            }
            else if (r.Chars[j] == '\'')
            {
                g.Type = 2;
            }
            else
            {
                add = true;
                g.Type = 3;
            }

            g.Start = true;
            return true;
        }

        /// <summary>
        /// Starts just past the key, skips Rcc characters, and succeeds on the first Rc character,
        /// giving the index after it. Any other character, or reaching the end of the text, fails.
        /// </summary>
        private static bool FindValueStart(ParseContext r, int i, out int ps)
        {
            ps = 0;

            bool success = false;
            for (int j = i + r.Keys.Length; j < r.Chars.Length; j++)
            {
                if (r.Rc.Contains(r.Chars[j]))
                {
                    ps = j + 1;
                    success = true;
                    break;
                }

                if (!r.Rcc.Contains(r.Chars[j]))
                {
                    success = false;
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// Walks left from just before the key over Lcc characters. It succeeds on an Lc character,
        /// which is checked first, and fails on anything else or on reaching index 0 without one.
        /// </summary>
        private static bool HasAssignmentBefore(ParseContext r, int i)
        {
            bool success = false;

            for (int j = i - 1; j >= 0; j--)
            {
                if (r.Lc.Contains(r.Chars[j]))
                {
                    success = true;
                    break;
                }

                if (!r.Lcc.Contains(r.Chars[j]))
                {
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// A plain ordinal comparison with no word boundary, so key "id" also matches inside "uid"
        /// at index 1. Only the left and right neighbour checks decide whether such a hit is used.
        /// A key that would run past the end of s fails.
        /// </summary>
        private static bool MatchesKey(ParseContext r, int i)
        {
            if (r.Chars[i] != r.Keys[0])
            {
                return false;
            }

            bool success = true;

            for (int j = 1; j < r.Keys.Length; j++)
            {
                if (r.Keys.Length == j)
                {
                    break;
                }

                if (i + j == r.Chars.Length)
                {
                    success = false;
                    break;
                }

                if (r.Chars[i + j] != r.Keys[j])
                {
                    success = false;
                    break;
                }
            }

            return success;
        }

        #endregion
    }
}
