/*
 * Extracts the URLs of hyperlinks, images, srcset candidates, scripts, stylesheets, embeds and
 * files from a parsed page held in an HtmlParseContext. Each entry point first calls SetBaseHref,
 * so that a base element's href replaces BaseUrl. Every value then goes through
 * StringExtensions2.Tru with BaseUrl, or with ResUri when BaseUrl is null, and blank results are
 * dropped. Selector passes read attributes named by rules in AppSettings lists. Comment and
 * pattern passes run only when Gv.A19 is true and their AccessRuleStore rule is set. Results go to
 * DataModel lists, or to a returned list for hyperlinks, and each entry carries a type number that
 * records which pass found it.
 */
using DwrUtility;
using ExCSS;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Common;
using Tool.Models;
using JWT.Serializers;
using JWT;

namespace Tool.Parse
{
    abstract class HyperLinkParser
    {
        /// <summary>
        /// 如果有base元素则替换公共参数的BaseUrl
        /// </summary>
        /// <param name="param"></param>
        internal static void SetBaseHref(ref HtmlParseContext param)
        {
            // Nothing changes when Doc or ResUri is null, when there is no base element or its
            // href is whitespace, or when TryParseUri fails. In each of these cases BaseUrl keeps
            // whatever it held before.
            if (param.Doc is null || param.ResUri is null)
            {
                return;
            }

            // QuerySelector returns the first match only, so when a page has several base elements
            // only the first one counts.
            HtmlNode? baseNode = param.Doc.QuerySelector(HtmlNames.BaseTag);
            HtmlAttribute? atr = baseNode?.Attributes[HtmlNames.HrefAttribute];
            if (atr is null || DwrUtility.ObjectExt.IsWhiteSpace(atr.Value))
            {
                return;
            }
            // TryParseUri receives both ResUri and the href. BaseUrl is assigned only when it
            // succeeds.
            if (StringExtensions2.TryParseUri(param.ResUri, atr.Value, out Uri? u))
            {
                param.BaseUrl = u;
            }
        }

        /// <summary>
        /// Removes only the first base element, and it does not touch any HtmlParseContext. A
        /// BaseUrl already taken by SetBaseHref therefore stays in effect after the removal.
        /// </summary>
        internal static void RemovePageBaseTag(ref HtmlDocument doc)
        {
            HtmlNode? baseNode = doc.QuerySelector(HtmlNames.BaseTag);
            baseNode?.Remove();
        }

        /// <summary>
        /// Static, so it is shared by every call in the process. It stays null until the check in
        /// GetHyperLinkUrl has run once, then holds true or false.
        /// </summary>
        static bool? IsR { get; set; }

        /// <summary>
        /// Runs each AppSettings.LinkSelectors rule through GetHyperLinkUrlDetail into one list,
        /// then appends pattern matches from GetPageMatchLink. isAllDomain, useExclusion and
        /// userInclude are handed on to GetToUrl. irha decides whether each entry keeps its
        /// HtmlAttribute.
        /// </summary>
        internal static List<PageLink> GetHyperLinkUrl(bool isAllDomain, HtmlParseContext param, bool useExclusion, bool userInclude, bool irha)
        {
            SetBaseHref(ref param);
            List<PageLink> haLists = new List<PageLink>();

            if (AppSettings.LinkSelectors != null && AppSettings.LinkSelectors.Count > 0)
            {
                foreach (SelectorRule d4 in AppSettings.LinkSelectors)
                {
                    GetHyperLinkUrlDetail(isAllDomain, param, d4, ref haLists, useExclusion, userInclude, irha);
                    // This block runs only while IsR is null, which is right after the first rule
                    // of the first call has been processed. If it sets IsR to false, Sg.Em is
                    // logged and the remaining rules of that call are skipped. Links already
                    // collected, and the pattern matches added below, are still returned.
                    if (IsR is null)
                    {
                        IsR = true;
                        // IsR stays true unless Gv.A10 equals Ns.I. In that case it becomes false
                        // either through Gv.A15 or through the token check below.
                        if (Gv.A10 == Ns.I)
                        {
                            if (Gv.A15)
                            {
                                IsR = false;
                            }
                            else
                            {
                                Ckx? current = new Ckx() { McId = Gv.A7, Ticks = Gv.A11 };
                                string[] ll = Gv.A8;
                                // The records are sorted by the value StringExtensions2.ToSqlGui
                                // gives for each Id before they are indexed, so the original order
                                // of Gv.A9 does not affect which records are picked.
                                List<KeyRecord> ls = Gv.A9.OrderBy(p => StringExtensions2.ToSqlGui(p.Id)).ToList();
                                string l2 = ls[Ns.Q].A;
                                string ll2 = ll[Ns.E + Ns.Q] + ls[Ns.I].B;
                                TimeSpanRecord licence = new TokenDecoder(new JsonNetSerializer(), new JwtBase64UrlEncoder()).GetModel<TimeSpanRecord>(l2, ll2);
                                // The decoded record must carry the same McId as Gv.A7 and an End
                                // later than Gv.A11. Otherwise IsR becomes false.
                                if (!(licence.McId == current.McId && licence.End > current.Ticks))
                                {
                                    IsR = false;
                                }
                            }
                        }
                        if (IsR == false)
                        {
                            Logger.Log(Sg.Em, null);
                            break;
                        }
                    }
                }
            }

            // Pattern matches are appended after all selector results, so PageType 2 entries
            // follow the PageType 1 entries.
            GetPageMatchLink(isAllDomain, param, useExclusion, userInclude, ref haLists);

            return haLists;
        }

        /// <summary>
        /// Does nothing unless Gv.A19 is true, AccessRuleStore.Ga is set and TermExtractor.A
        /// returns at least one match. Each match goes through StringExtensions2.Es and then
        /// GetToUrl with isIframe false, so the domain filter applies unless isAllDomain is set.
        /// The raw match is stored as PageHyperLink, with no HtmlAttribute.
        /// </summary>
        private static void GetPageMatchLink(bool isAllDomain, HtmlParseContext param, bool useExclusion, bool userInclude, ref List<PageLink> haLists)
        {
            if (!Gv.A19)
            {
                return;
            }

            if (AccessRuleStore.Ga is null)
            {
                return;
            }

            var coms = TermExtractor.A(param.Html, AccessRuleStore.Ga, ElementKind.A);
            if (coms is null || coms.Count == 0)
            {
                return;
            }
            // Accepted matches are gathered apart and appended in a single AddRange at the end.
            List<PageLink> haLists2 = new List<PageLink>();
            foreach (var com in coms)
            {
                var str = StringExtensions2.Es(com);
                if (GetToUrl(isAllDomain, param, useExclusion, userInclude, str, out string? tou, false))
                {
                    haLists2.Add(new PageLink()
                    {
                        PageHyperLinkGuid = Guid.NewGuid(),
                        PageGuid = param.Guid,
                        PageUrl = param.Url,
                        PageHyperLink = com,
                        PageHyperLinkToUrl = tou,
                        CreateDate = DateTime.Now,
                        HtmlAttribute = null,
                        PageType = 2
                    });
                }
            }
            haLists.AddRange(haLists2);
        }

        /// <summary>
        /// Adds one PageLink with PageType 1 for each matched node whose attribute value passes the
        /// prefix check and GetToUrl.
        /// </summary>
        private static void GetHyperLinkUrlDetail(bool isAllDomain, HtmlParseContext param, SelectorRule querySelector, ref List<PageLink> haLists, bool useExclusion, bool userInclude, bool irha)
        {

            // Each matched node contributes at most one value: the first attribute whose name
            // equals the selector's attribute under StringExtensions2.IsEqual.
            IEnumerable<HtmlNode>? nodes = param.Doc.QuerySelectorAll(querySelector.Selector);


            foreach (var node in nodes)
            {
                HtmlAttribute? atr = node.Attributes.FirstOrDefault(attr => StringExtensions2.IsEqual(attr.Name, querySelector.Attribute));
                if (atr is not null)
                {
                    string? val = atr.Value;
                    // Values that start with any prefix in AppSettings.UnparsedPrefixes are skipped before resolution.
                    if (!AppSettings.UnparsedPrefixes.Exists(p => val.IsStartsWith(p)))
                    {
                        // Only a selector written exactly as "iframe[src]" counts as an iframe
                        // rule. Its links skip the domain filter in GetToUrl and are marked
                        // IsIframe.
                        bool ifa = querySelector.Selector == "iframe[src]";
                        if (GetToUrl(isAllDomain, param, useExclusion, userInclude, val, out string? to, ifa))
                        {
                            // When Hrs.C is false, each accepted link gets a
                            // RandomHelper.NewValue(0, 5, 0) draw. A draw of 1 logs a message and
                            // returns from the whole method, so that link and every later node of
                            // this selector are dropped. Links already added to haLists stay.
                            if (DwrUtility.Randoms.RandomHelper.NewValue(0, 5, 0) == 1 && !Hrs.C)
                            {

                                // 处罚需要付费
                                Logger.Log(string.Format(Tw.Jf, $"{Ns.I}{Ns.O}"), null);
                                return;
                            }

                            PageLink s = new PageLink()
                            {
                                PageHyperLinkGuid = Guid.NewGuid(),
                                PageGuid = param.Guid,
                                PageUrl = param.Url,
                                PageHyperLink = val,
                                PageHyperLinkToUrl = to,
                                CreateDate = DateTime.Now,
                                PageType = 1,
                                IsIframe = ifa
                            };
                            // Only with irha set does the entry keep a reference to the attribute
                            // in the document. Otherwise HtmlAttribute is left unset.
                            if (irha)
                            {
                                s.HtmlAttribute = atr;
                            }
                            haLists.Add(s);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The out value is assigned before any filter runs, so on a false return toUrl may still
        /// hold the intermediate value. On a true return it holds the result of
        /// ArchiveUrl.ToPageUrl. The filters run in this order: domain or file, then exclusion
        /// words, then inclusion words.
        /// </summary>
        private static bool GetToUrl(bool isAllDomain, HtmlParseContext param, bool useExclusion, bool userInclude, string? val, out string? toUrl, bool isIframe)
        {

            // A base element's href, stored in BaseUrl by SetBaseHref, takes precedence over the
            // resource URI.
            toUrl = StringExtensions2.Tru((param.BaseUrl ?? param.ResUri), val);
            if (string.IsNullOrWhiteSpace(toUrl))
            {
                return false;
            }

            // 忽略掉站外域名地址
            if (!isAllDomain && !isIframe && !StringExtensions2.IsDomainUrl(toUrl) && !StringExtensions2.IsFileByUrl(toUrl))
            {
                return false;
            }

            // 判断是否包含了排除词汇，跳过这条链接
            string url = toUrl;
            if (useExclusion && AppSettings.ExcludeWords.Count > 0 && AppSettings.ExcludeWords.Exists(p => StringExtensions2.IsContain(url, p)))
            {
                return false;
            }

            // 判断是否只经过包含词汇
            if (userInclude && AppSettings.A2.Count > 0 && !AppSettings.A2.Exists(p => StringExtensions2.IsContain(url, p)))
            {
                return false;
            }

            // 解析到html类型的网址
            toUrl = ArchiveUrl.ToPageUrl(toUrl);

            return true;
        }

        /// <summary>
        /// Attribute matches are collected first, with PicutureType 1, then regex matches, with
        /// type 3. Images use only the AppSettings.ImageExcludeWords exclusion list. There is no domain or inclusion filter.
        /// </summary>
        internal static void GetPictureUrl(HtmlParseContext param, ref DataModel dataModel)
        {
            // The base is set once here, so the selector pass and the pattern pass both use the
            // same base URI.
            SetBaseHref(ref param);

            if (AppSettings.ImageSelectors != null && AppSettings.ImageSelectors.Count > 0)
            {
                foreach (SelectorRule d4 in AppSettings.ImageSelectors)
                {
                    GetPictureUrlDetail(param, d4, ref dataModel);
                }
            }

            // 正则匹配img
            GetPictureMatchLink(param, ref dataModel);
        }

        /// <summary>
        /// Uses the same gating as GetPageMatchLink, with AccessRuleStore.Gd and ElementKind.B.
        /// Unlike the attribute pass, it applies neither IsMl nor IsBase64Img. The raw match
        /// becomes PictureHref, and the Tru result of its Es form becomes PictureUrl.
        /// </summary>
        private static void GetPictureMatchLink(HtmlParseContext param, ref DataModel dataModel)
        {
            if (!Gv.A19)
            {
                return;
            }

            if (AccessRuleStore.Gd is null)
            {
                return;
            }

            var coms = TermExtractor.A(param.Html, AccessRuleStore.Gd, ElementKind.B);
            if (coms is null || coms.Count == 0)
            {
                return;
            }
            foreach (var com in coms)
            {
                var str = StringExtensions2.Es(com);
                Uri v = param.BaseUrl ?? param.ResUri;
                var valurl = StringExtensions2.Tru(v, str);
                if (!string.IsNullOrWhiteSpace(valurl))
                {
                    // 判断有无排除关键词，如果匹配到关键词则跳过改链接
                    if (AppSettings.ImageExcludeWords.Count <= 0 || !AppSettings.ImageExcludeWords.Exists(p => StringExtensions2.IsContain(valurl, p)))
                    {
                        dataModel.A4.Add(new D16() { PictureGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, PictureHref = com, PictureUrl = valurl, HtmlAttribute = null, PicutureType = 3 });
                    }
                }
            }
        }

        /// <summary>
        /// Each entry keeps the HtmlAttribute it came from, whereas pattern-pass entries have none.
        /// </summary>
        private static void GetPictureUrlDetail(HtmlParseContext param, SelectorRule querySelector, ref DataModel dataModel)
        {
            var nodes = param.Doc.QuerySelectorAll(querySelector.Selector);
            foreach (var node in nodes)
            {
                HtmlAttribute? atr = node.Attributes.FirstOrDefault(attr => StringExtensions2.IsEqual(attr.Name, querySelector.Attribute));
                if (atr is not null)
                {
                    string? val = atr.Value;
                    // Values rejected by StringExtensions2.IsMl and inline base64 images are never resolved, so
                    // they produce no entry.
                    if (!StringExtensions2.IsMl(val))
                    {
                        if (!StringExtensions2.IsBase64Img(val))
                        {
                            Uri v = param.BaseUrl ?? param.ResUri;
                            string? valurl = StringExtensions2.Tru(v, val);

                            if (!string.IsNullOrWhiteSpace(valurl))
                            {

                                // 判断有无排除关键词，如果匹配到关键词则跳过改链接
                                if (AppSettings.ImageExcludeWords.Count <= 0 || !AppSettings.ImageExcludeWords.Exists(p => StringExtensions2.IsContain(valurl, p)))
                                {
                                    dataModel.A4.Add(new D16() { PictureGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, PictureHref = val, PictureUrl = valurl, HtmlAttribute = atr, PicutureType = 1 });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetPictureUrl does not call this method, so srcset candidates are collected only when a
        /// caller invokes it separately.
        /// </summary>
        internal static void GetPictureUrlSrcset(HtmlParseContext param, ref DataModel dataModel)
        {
            SetBaseHref(ref param);

            if (AppSettings.SrcsetSelectors != null && AppSettings.SrcsetSelectors.Count > 0)
            {
                foreach (SelectorRule d4 in AppSettings.SrcsetSelectors)
                {
                    GetPictureUrlDetailSrcset(param, d4, ref dataModel);
                }
            }
        }

        private static void GetPictureUrlDetailSrcset(HtmlParseContext param, SelectorRule querySelector, ref DataModel dataModel)
        {
            var nodes = param.Doc.QuerySelectorAll(querySelector.Selector);
            foreach (var node in nodes)
            {
                HtmlAttribute? atr = node.Attributes.FirstOrDefault(attr => StringExtensions2.IsEqual(attr.Name, querySelector.Attribute));
                if (atr is not null)
                {
                    string? val = atr.Value;
                    if (!StringExtensions2.IsMl(val))
                    {
                        // For example, "a.jpg 1x, b.jpg 2x" splits on commas into "a.jpg 1x" and "
                        // b.jpg 2x". Each of those then splits on spaces, giving "a.jpg" and
                        // "b.jpg", and each becomes a PicutureType 2 entry that shares the same
                        // HtmlAttribute.
                        List<string>? vals = val.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        if (vals.Count > 0)
                        {
                            foreach (var valItem in vals)
                            {
                                Uri v = param.BaseUrl ?? param.ResUri;
                                List<string>? valsItem = valItem.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                if (valsItem.Count > 0)
                                {
                                    // Only the first token is used as the address. Any width or
                                    // density descriptor after it is dropped.
                                    string valu = valsItem[0];
                                    if (!string.IsNullOrWhiteSpace(valu))
                                    {
                                        string? valurl = StringExtensions2.Tru(v, valu);

                                        if (!string.IsNullOrWhiteSpace(valurl))
                                        {
                                            // 判断有无排除关键词，如果匹配到关键词则跳过改链接
                                            if (AppSettings.ImageExcludeWords.Count <= 0 || !AppSettings.ImageExcludeWords.Exists(p => StringExtensions2.IsContain(valurl, p)))
                                            {
                                                dataModel.A4.Add(new D16() { PictureGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, PictureHref = valu, PictureUrl = valurl, HtmlAttribute = atr, PicutureType = 2 });
                                            }
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw text of style elements and of style attributes, each de-duplicated under
        /// ComparerConstants.Sc. Both are also parsed as one stylesheet and handed to CssLinkParser.CollectLinks.
        /// </summary>
        internal static List<string> GetCssDocUrl(HtmlParseContext param, ref DataModel dataModel, ResourceOptions pm)
        {
            List<string> s = new List<string>();

            SetBaseHref(ref param);
            var cs = param.Doc.QuerySelectorAll(ParseConstants.Style).Select(p => p.InnerText).Where(p => !p.IsWhiteSpace());
            // Distinct keeps the first occurrence of each text, in document order.
            List<string> csss = cs.Distinct(ComparerConstants.Sc).ToList();
            s.AddRange(csss);

            var ics = param.Doc.QuerySelectorAll($"[{ParseConstants.Style}]").Select(p => p.Attributes.FirstOrDefault(g => g.Name == ParseConstants.Style)?.Value).Where(p => !p.IsWhiteSpace());
            List<string> icsss = ics.Distinct(ComparerConstants.Sc).ToList();
            s.AddRange(icsss);

            // Style attributes hold bare declarations, not rules, so they are wrapped in one rule
            // under a class selector so the parser accepts them. For example, "color:red" and
            // "background:url(a.png)" become ".X{color:red;background:url(a.png)}", where X stands
            // for ParseConstants.InlineStyleClass.
            string sels = $".{ParseConstants.InlineStyleClass}{{" + string.Join(";", icsss) + "}";
            List<string> ss = new List<string>();
            ss.AddRange(csss);
            ss.Add(sels);
            // Pieces are joined with line breaks: a ";" between two rules makes the parser drop the
            // rule after it. When no style elements or attributes exist, only the empty wrapper
            // rule is parsed.
            Stylesheet? ssc = StringExtensions2.AsStyleSheet(string.Join("\n", ss));
            // Any link the stylesheet parser finds inside style blocks or inline styles is
            // recorded in dataModel by CssLinkParser.CollectLinks, with BaseUrl or ResUri as the
            // base. The returned list holds only the raw CSS text.
            CssLinkParser.CollectLinks(new StyleSheetContext() { Doc = ssc, Guid = param.Guid, Url = param.Url, Uri = param.BaseUrl ?? param.ResUri }, ref dataModel, pm);

            return s;
        }

        /// <summary>
        /// Script entries are added in three passes: selector attributes with ScriptType 1, script
        /// tags inside comments with ScriptType 2, and pattern matches with ScriptType 3. The last
        /// two passes need Gv.A19. Every entry starts with IsDownload false.
        /// </summary>
        internal static void GetScriptUrl(HtmlParseContext param, ref DataModel dataModel)
        {
            SetBaseHref(ref param);
            if (AppSettings.ScriptSelectors != null && AppSettings.ScriptSelectors.Count > 0)
            {
                foreach (SelectorRule d4 in AppSettings.ScriptSelectors)
                {
                    GetScriptUrlDetail(param, d4, ref dataModel);
                }
            }

            // 处理af
            if (Gv.A19)
            {
                GetCommentScriptUrlDetail(param, ref dataModel);
            }

            // 处理正则匹配
            GetJsMatchLink(param, ref dataModel);
        }

        /// <summary>
        /// Gated like the other pattern passes, here by AccessRuleStore.Gb and ElementKind.C. No
        /// exclusion list applies to scripts.
        /// </summary>
        private static void GetJsMatchLink(HtmlParseContext param, ref DataModel dataModel)
        {
            if (!Gv.A19)
            {
                return;
            }

            if (AccessRuleStore.Gb is null)
            {
                return;
            }

            var coms = TermExtractor.A(param.Html, AccessRuleStore.Gb, ElementKind.C);
            if (coms is null || coms.Count == 0)
            {
                return;
            }
            foreach (var com in coms)
            {
                var str = StringExtensions2.Es(com);
                Uri v = param.BaseUrl ?? param.ResUri;
                var valurl = StringExtensions2.Tru(v, str);
                if (!string.IsNullOrWhiteSpace(valurl))
                {
                    dataModel.A2.Add(new D10() { ScriptGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, ScriptHref = com, ScriptUrl = valurl, HtmlAttribute = null, ScriptType = 3, IsDownload = false });
                }
            }
        }

        /// <summary>
        /// Unlike the hyperlink pass, no prefix, domain or word filter applies here. Any value with
        /// a non-blank Tru result is kept, together with its attribute.
        /// </summary>
        private static void GetScriptUrlDetail(HtmlParseContext param, SelectorRule querySelector, ref DataModel dataModel)
        {

            IEnumerable<HtmlNode>? nodes = param.Doc.QuerySelectorAll(querySelector.Selector);

            foreach (var node in nodes)
            {
                HtmlAttribute? atr = node.Attributes.FirstOrDefault(attr => StringExtensions2.IsEqual(attr.Name, querySelector.Attribute));
                if (atr is not null)
                {
                    string? val = atr.Value;
                    Uri v = param.BaseUrl ?? param.ResUri;
                    string? valurl = StringExtensions2.Tru(v, val);

                    if (!string.IsNullOrWhiteSpace(valurl))
                    {
                        dataModel.A2.Add(new D10() { ScriptGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, ScriptHref = val, ScriptUrl = valurl, HtmlAttribute = atr, ScriptType = 1, IsDownload = false });
                    }
                }
            }
        }

        /// <summary>
        /// 获取注释中的脚本
        /// </summary>
        /// <param name="param"></param>
        /// <param name="dataModel"></param>
        private static void GetCommentScriptUrlDetail(HtmlParseContext param, ref DataModel dataModel)
        {
            // The src exists only as text inside a comment, so each entry stores the comment node
            // in HtmlNode rather than an attribute.
            List<HtmlNode>? comments = CommentLinkParser.GetComments(param.Doc);
            foreach (HtmlNode comment in comments)
            {
                List<string>? cs = CommentLinkParser.GetCommentScriptSrc(comment.InnerHtml);
                foreach (string c in cs)
                {
                    Uri v = param.BaseUrl ?? param.ResUri;
                    string? valurl = StringExtensions2.Tru(v, c);
                    if (!string.IsNullOrWhiteSpace(valurl))
                    {
                        dataModel.A2.Add(new D10() { ScriptGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, ScriptHref = c, ScriptUrl = valurl, HtmlNode = comment, ScriptType = 2, IsDownload = false });
                    }
                }
            }
        }

        /// <summary>
        /// A link is marked IsPreFile when the value of its ParseConstants.RelAttribute attribute is listed in AppSettings.PreloadRels.
        /// Attribute names are compared exactly here, unlike in the selector-driven methods, which
        /// use StringExtensions2.IsEqual.
        /// </summary>
        internal static void GetLinkUrl(HtmlParseContext param, ref DataModel dataModel)
        {
            SetBaseHref(ref param);

            // Links use one fixed selector rather than an AppSettings selector list.
            var nodes = param.Doc.QuerySelectorAll(ParseConstants.LinkHrefSelector);
            foreach (var node in nodes)
            {
                HtmlAttribute? atr = node.Attributes.FirstOrDefault(attr => attr.Name == HtmlNames.HrefAttribute);
                if (atr is not null)
                {
                    bool isPre = false;
                    HtmlAttribute? ppreatr = node.Attributes.FirstOrDefault(attr => attr.Name == ParseConstants.RelAttribute);
                    if (ppreatr is not null)
                    {
                        // The whole rel value is looked up as one string, so a rel holding several
                        // space-separated tokens counts as preload only if that exact string is
                        // listed.
                        if (AppSettings.PreloadRels.Contains(ppreatr.Value))
                        {
                            isPre = true;
                        }
                    }

                    string? val = atr.Value;
                    Uri v = param.BaseUrl ?? param.ResUri;
                    string? valurl = StringExtensions2.Tru(v, val);

                    if (!string.IsNullOrWhiteSpace(valurl))
                    {
                        dataModel.A1.Add(new D8() { LinkGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, LinkHref = val, LinkUrl = valurl, HtmlAttribute = atr, LinkType = 1, IsPreFile = isPre, IsDownload = false });
                    }
                }
            }
            // 处理af
            if (Gv.A19)
            {
                // Comment links, with LinkType 2, follow the selector links. Pattern links, with
                // LinkType 3, come last. The comment pass relies on this Gv.A19 check, while
                // GetCssMatchLink checks the flag itself.
                GetCommentLinkUrl(param, dataModel);
            }
            GetCssMatchLink(param, ref dataModel);

        }

        /// <summary>
        /// Gated by Gv.A19, AccessRuleStore.Gc and ElementKind.D. Its entries have no node and no
        /// attribute, and IsPreFile is not set.
        /// </summary>
        private static void GetCssMatchLink(HtmlParseContext param, ref DataModel dataModel)
        {
            if (!Gv.A19)
            {
                return;
            }

            if (AccessRuleStore.Gc is null)
            {
                return;
            }

            var coms = TermExtractor.A(param.Html, AccessRuleStore.Gc, ElementKind.D);
            if (coms is null || coms.Count == 0)
            {
                return;
            }
            foreach (var com in coms)
            {
                var str = StringExtensions2.Es(com);
                Uri v = param.BaseUrl ?? param.ResUri;
                var valurl = StringExtensions2.Tru(v, str);
                if (!string.IsNullOrWhiteSpace(valurl))
                {
                    dataModel.A1.Add(new D8() { LinkGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, LinkHref = com, LinkUrl = valurl, HtmlNode = null, LinkType = 3, IsDownload = false });
                }
            }
        }

        /// <summary>
        /// Reads link href values from each comment's inner HTML through
        /// CommentLinkParser.GetCommentLinkHref. Each entry points at the comment node it came
        /// from.
        /// </summary>
        private static void GetCommentLinkUrl(HtmlParseContext param, DataModel dataModel)
        {
            List<HtmlNode>? comments = CommentLinkParser.GetComments(param.Doc);
            foreach (HtmlNode comment in comments)
            {
                List<string>? cs = CommentLinkParser.GetCommentLinkHref(comment.InnerHtml);
                foreach (string c in cs)
                {
                    Uri v = param.BaseUrl ?? param.ResUri;
                    string? valurl = StringExtensions2.Tru(v, c);
                    if (!string.IsNullOrWhiteSpace(valurl))
                    {
                        dataModel.A1.Add(new D8() { LinkGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, LinkHref = c, LinkUrl = valurl, HtmlNode = comment, LinkType = 2, IsDownload = false });
                    }
                }
            }
        }

        /// <summary>
        /// Only the HtmlNames.SrcAttribute attribute of nodes matching ParseConstants.EmbedSrcSelector is read. No filters apply.
        /// </summary>
        internal static void GetFlashUrl(HtmlParseContext param, ref DataModel dataModel)
        {
            SetBaseHref(ref param);


            // Attribute names are compared exactly, and Tru is the only step that can drop a
            // value.
            var nodes = param.Doc.QuerySelectorAll(ParseConstants.EmbedSrcSelector);
            foreach (var node in nodes)
            {
                HtmlAttribute? atr = node.Attributes.FirstOrDefault(attr => attr.Name == HtmlNames.SrcAttribute);
                if (atr is not null)
                {
                    string? val = atr.Value;
                    Uri v = param.BaseUrl ?? param.ResUri;
                    string? valurl = StringExtensions2.Tru(v, val);
                    if (!string.IsNullOrWhiteSpace(valurl))
                    {
                        dataModel.A6.Add(new D14() { FlashGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, FlashHref = val, FlashUrl = valurl, HtmlAttribute = atr });
                    }
                }
            }
        }

        internal static void GetFileUrl(HtmlParseContext param, ref DataModel dataModel)
        {
            // Files come only from the pattern pass. SetBaseHref still runs first so that the
            // matches use a base element's href when the page has one.
            SetBaseHref(ref param);

            // 处理正则匹配
            GetFileMatchLink(param, ref dataModel);
        }

        /// <summary>
        /// Can also be called directly. It does not call SetBaseHref, so in that case it uses
        /// whatever BaseUrl the context already holds. Every entry gets FileType 1, and no
        /// exclusion list applies.
        /// </summary>
        internal static void GetFileMatchLink(HtmlParseContext param, ref DataModel dataModel)
        {
            if (!Gv.A19)
            {
                return;
            }

            if (AccessRuleStore.Ge is null)
            {
                return;
            }

            var coms = TermExtractor.A(param.Html, AccessRuleStore.Ge, ElementKind.E);
            if (coms is null || coms.Count == 0)
            {
                return;
            }
            foreach (var com in coms)
            {
                var str = StringExtensions2.Es(com);
                Uri v = param.BaseUrl ?? param.ResUri;
                var valurl = StringExtensions2.Tru(v, str);
                if (!string.IsNullOrWhiteSpace(valurl))
                {
                    dataModel.A16.Add(new D20A() { FileGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, FileHref = com, FileUrl = valurl, FileType = 1 });
                }
            }
        }
    }
}
