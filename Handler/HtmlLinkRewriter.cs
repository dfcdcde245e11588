/*
 * Rewrites one saved HTML page so that its page links and resource references point at local
 * copies, then writes the result out. RewritePage reads and parses the page, then passes one
 * HtmlDocument through the Replace methods in a fixed order. Each of those methods extracts one
 * kind of reference, and most try a SavedFileLookup dictionary of saved files first and a
 * UrlResolver method second. New attribute values pass through ProgressMessenger.AddMap with the
 * shared mum list, and references left for later go into the shared LinkSet. The serialized text
 * then gets the mum pairs plus the LinkMatcher and CSS replacements, then a fixed chain of text
 * transforms, before ResourceExporter writes it.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Tool.Common;
using Tool.Models;
using Tool.Parse;
using DwrUtility;
using DalsaVel;
using DalsaVel.HtmlSheet;
using Tool.Handler;

namespace Tool.Handler
{
    /// <summary>
    /// 内容页的链接替换(页面、链接、脚本、图片、视频、文件、CSS)
    /// </summary>
    internal class HtmlLinkRewriter
    {
        /// <summary>
        /// 替换页面中的链接与资源地址并保存
        /// </summary>
        /// <param name="dict">this.Dict</param>
        /// <param name="obj">source obj</param>
        /// <param name="pm1">this.Pm1</param>
        internal static void RewritePage(SavedFileLookup dict, FileItem obj, LinkMatcher pm1)
        {
            //【1】初始化解析html
            string html = ProgressMessenger.ReadHtmlSheet(obj);
            string enEncodingName = html.GetEncodingByHtml();
            // When the page declares no charset, or declares one that IsEqual does not match to
            // the configured FileEncodingName, the declaration in the text is rewritten to the
            // configured name; a page that already declares it is left as read.
            if (enEncodingName == null || !ProgressMessenger.IsEqual(enEncodingName, SharedState.RequestModel.FileEncodingName))
            {
                html = html.ReplateHtmlCharsetEncoding(SharedState.RequestModel.FileEncodingName);
            }
            // Dc and A run before the whitespace check, so a page they reduce to whitespace is
            // treated as empty.
            html = RegexRemover.Dc(html);
            html = Dcd.A(html);
            // An empty or whitespace-only page returns here, before any parse, so no file is
            // written for it and none of the later steps run.
            if (html.IsWhiteSpace())
            {
                return;
            }
            HtmlDocument doc = html.AsHtmlDocument();
            // If AsHtmlDocument yields null, the page is likewise skipped and nothing is written.
            if (doc == null)
            {
                return;
            }

            // Matching link elements are removed before any extraction below, so the Replace
            // methods never see or map them.
            DeletePreLink(ref doc);

            // mum is handed to every ProgressMessenger.AddMap call made while attributes are
            // rewritten; at the ReplaceBiz step it is turned into a map from each pair's B to its
            // A.
            List<ReplacementPair> mum = new List<ReplacementPair>();
            // ml gathers the references the DOM pass leaves alone: page links of type 2, link,
            // script and picture entries of type 3, and file entries of type 1. pm1.MatchLink
            // turns them into text replacements.
            LinkSet ml = new LinkSet();

            //替换页面链接
            ReplacePageUrlModel(dict, obj, ref doc, html, mum, ref ml);

            // This is set only when MarkerMasker.B flagged a link or script attribute, and it is what makes
            // MarkerMasker.C run on the final text.
            bool doHtmlAgilityPacksave = false;

            //替换链接外链
            if (ReplaceLinkUrlModel(dict, obj, ref doc, html, mum, ref ml))
            {
                doHtmlAgilityPacksave = true;
            }

            //替换脚本外链
            if (ReplaceScriptUrlModel(dict, obj, ref doc, html, mum, ref ml))
            {
                doHtmlAgilityPacksave = true;
            }

            //替换图片外链
            ReplacePictureUrlModel(dict, obj, ref doc, html, mum, ref ml);

            //替换多图片外链
            ReplacePictureSrcsetUrlModel(dict, obj, ref doc, mum);

            //替换视频外链
            ReplaceFlashUrlModel(dict, obj, ref doc, mum);

            //替换文件外链
            ReplaceFileUrlModel(obj, ref doc, html, ref ml);

            //删除base标签
            HyperLinkParser.RemovePageBaseTag(ref doc);

            // RandomClassInjector.B and HtmlAttributeInjector.B get the DOM only after every
            // Replace method and the base-tag removal, so they see the rewritten attribute values.
            RandomClassInjector.B(ref doc);

            HtmlAttributeInjector.B(ref doc);

            // From here on the page is handled as text, so the CSS URLs found below are applied as
            // key-value text replacements rather than node edits.
            string result = doc.DocumentNode.OuterHtml;

            //以替换方式塞入页面
            ReplaceBiz replaceBiz = new ReplaceBiz(result, true);
            // ReplaceBiz gets the mum pairs keyed by B with A as the value, as ToDict builds them
            // from that list.
            replaceBiz.AddMap(mum.ToDict(p => p.B, p => p.A));

            //替换css外链
            List<KeyValue> keyValues = new List<KeyValue>();

            // pm1.MatchLink receives the page and everything gathered in ml, and its key-value
            // pairs join the same replacement list as the CSS ones.
            List<KeyValue> htmlKeyValues = pm1.MatchLink(obj, ml);
            keyValues.AddRange(htmlKeyValues);

            // ReplaceCssDocUrlModel only reads doc, which at this point still holds the rewritten
            // DOM.
            List<KeyValue> cssKeyValues = ReplaceCssDocUrlModel(dict, obj, doc);
            // CSS keys of four characters or fewer are dropped: a key of length 4 is left out,
            // while one such as "a.png" (5) is kept. The MatchLink keys are not filtered.
            keyValues.AddRange(cssKeyValues.Where(p => p.Key.Length > 4).ToList());
            // Keys are ordered longest first before ToDict, for example "img/a.png" (9) ahead of
            // "a.png" (5), and ToDict collapses duplicate keys into one entry.
            Dictionary<string, string> keyValueDict = keyValues
                .OrderByDescending(p => p.Key.Length)
                .ToDict(p => p.Key, p => p.Value);//去除重复项
            replaceBiz.Replace(keyValueDict);

            result = replaceBiz.GetResult();

            // MarkerMasker.C runs only when at least one link or script attribute was flagged by MarkerMasker.B
            // during the DOM pass.
            if (doHtmlAgilityPacksave)
            {
                result = MarkerMasker.C(result);
            }

            // Each transform below takes the previous result, so moving a step changes what the
            // next one sees.
            result = SplitJoinReplacer.Ar(result);
            result = RandomLineReplacer.Rp(result);
            result = KeywordReplacer.Rp(result);
            result = RuleReplacer.B(result);
            result = AssetStripper.A(result, ParserSettings.G);
            result = NoiseStep.Apply(result);
            result = TextStripper.A(result);
            result = PatternFilter.B(result);
            // ContentTransformer.B runs only when ContentTransformer.D is true.
            if (ContentTransformer.D)
            {
                result = ContentTransformer.B(result);
            }
            result = KeywordLinker.B(result);

            // MetaTagInjector applies only to the IndexFileName file at the site root; PhraseInjector applies to every file whose
            // name is not IndexFileName. An IndexFileName file below the root therefore gets neither step.
            if (obj.FilePath == "/" && ProgressMessenger.IsEqual(obj.FileName, AppConstants.IndexFileName))
            {
                result = MetaTagInjector.B(result);
            }
            if (!ProgressMessenger.IsEqual(obj.FileName, AppConstants.IndexFileName))
            {
                result = PhraseInjector.B(result);
            }

            result = HtmlPhraseInserter.B(result);
            result = ReplacementBuilder.B(result);
            // ScriptInjector receives the page's own site path, for example "/docs/" + "a.html" gives
            // "/docs/a.html".
            result = ScriptInjector.B(result, obj.FilePath + obj.FileName);

            // This is the method's only write, and it is reached only when the page was not empty
            // and parsed.
            ResourceExporter.WriteTextFile(obj, result);
        }

        /// <summary>
        /// 删除rel属性在列表中的链接
        /// </summary>
        /// <param name="doc"></param>
        private static void DeletePreLink(ref HtmlDocument doc)
        {
            // ToList takes a snapshot of the matches, so removing nodes inside the loop does not
            // change the sequence being iterated.
            List<HtmlNode> links = doc.QuerySelectorAll(AppConstants.RelLinkSelector).ToList();
            foreach (var link in links)
            {
                var linkRel = link.Attributes[AppConstants.RelAttribute].Value;
                // A link is removed only when GlobalFlags.IsTrial is true and its rel value is
                // found in AppSettings.PreloadRels; in every other case the matched link stays.
                if (AppSettings.PreloadRels.Contains(linkRel) && GlobalFlags.IsTrial)
                {
                    link.Remove();
                }
            }
        }

        /// <summary>
        /// Tri-state value shared by all pages. It is null until the first ReplacePageUrlModel call
        /// computes it, then kept for the rest of the process, since it is static and never set
        /// back to null in this class.
        /// </summary>
        private static bool? IsR { get; set; } = null;

        /// <summary>
        /// 替换页面链接
        /// </summary>
        private static void ReplacePageUrlModel(SavedFileLookup dict, FileItem obj, ref HtmlDocument doc, string html, List<ReplacementPair> mum, ref LinkSet ml)
        {
            // IsR starts as true and becomes false only when GlobalFlags.A10 equals
            // Limits.LimitOne and either GlobalFlags.IsOffline is set or the character comparison
            // below differs.
            if (IsR == null)
            {
                IsR = true;
                if (GlobalFlags.A10 == Limits.LimitOne)
                {
                    if (GlobalFlags.IsOffline)
                    {
                        IsR = false;
                    }
                    else
                    {
                        // KeyItems are ordered by Id.ToSqlGui(), so the two records picked by
                        // index below depend on that ordering rather than on the list's own order.
                        List<KeyRecord> pl2 = GlobalFlags.KeyItems.OrderBy(p => p.Id.ToSqlGui()).ToList();
                        // A one-character slice of one record's B is compared with the slice at
                        // the same offset of another record's Id text; any difference sets IsR to
                        // false.
                        if (pl2[Limits.OffsetTwo].B.Substring(Limits.U, Limits.LimitOne) != pl2[Limits.LimitTwo].Id.ToString().Substring(Limits.U, Limits.LimitOne))
                        {
                            IsR = false;
                        }
                    }
                }
            }

            //替换PageUrl
            List<PageLink> pageUrlModel = HyperLinkParser.GetHyperLinkUrl(true, new HtmlParseContext()
            {
                Doc = doc,
                Html = html,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, false, false, true);
            List<PageLink> targetList = pageUrlModel.Where(p => p.PageType == 1).ToList();
            // value2, pageUrl and openFlag live outside the loop, and pageUrl and openFlag go to
            // UrlResolver.B by ref, so the values one link leaves behind are where the next call
            // starts.
            Uri value2 = null;
            string pageUrl = null;
            bool openFlag = false;
            // The order of checks decides the result: a saved site page wins, then an external
            // address when DownloadExternalLinks is on, then the fixed Ff.A3 value when IsR is
            // false, then UrlResolver.B. A link matching none of them keeps its value.
            foreach (PageLink item in targetList)
            {
                // Links for which ProgressMessenger.IsMl returns true are left as they are.
                if (!ProgressMessenger.IsMl(item.HtmlAttribute.Value))
                {
                    // Each link has its own try, so an exception only skips the remaining steps
                    // for that link and the loop continues.
                    try
                    {
                        string pageHyperLinkToUrl = item.PageHyperLinkToUrl;
                        // The lookup key is normalized only when PatternStripper normalization is on, so
                        // it matches the form used for the keys in A8ObjectUrl.
                        if (PatternStripper.IsNormalizing)
                        {
                            pageHyperLinkToUrl = PatternStripper.Normalize(pageHyperLinkToUrl);
                        }

                        //站内页面
                        if (dict.A8ObjectUrl.TryGetValue(pageHyperLinkToUrl, out string targetUrl))
                        {
                            // Trp gets the current page's site path, for example "/docs/" +
                            // "a.html", and the saved path from A8ObjectUrl. Whatever
                            // FilePaths.GetUrlFragment returns for the original value is appended
                            // to Trp's result.
                            string invalidUrl = FilePaths.GetUrlFragment(item.HtmlAttribute.Value);
                            item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, targetUrl) + invalidUrl, mum);
                            continue;
                        }

                        //站外网址
                        if (AppSettings.DownloadExternalLinks && ProgressMessenger.TryParseUri(obj.ObjectUrl.ToUri2(), item.PageHyperLink, out value2))
                        {
                            // The external address becomes script text: the text of
                            // Ff.OpenInNewWindow() followed by ('value2');, where value2 comes
                            // from TryParseUri given this page's ObjectUrl and the raw link.
                            item.HtmlAttribute.Value = ProgressMessenger.AddMap(Ff.OpenInNewWindow() + $"('{value2}');", mum);
                            continue;
                        }
                        if (IsR == false)
                        {
                            // With IsR false, every remaining link gets the same Ff.A3 value, and
                            // UrlResolver.B is never reached.
                            item.HtmlAttribute.Value = ProgressMessenger.AddMap(Ff.A3(), mum);
                            continue;
                        }

                        if (UrlResolver.B(ref pageUrl, ref openFlag))
                        {
                            item.HtmlAttribute.Value = ProgressMessenger.AddMap(pageUrl, mum);
                            if (GlobalFlags.IsTrial && openFlag)
                            {
                                // When IsTrial and the openFlag left by UrlResolver.B are both
                                // set, an attribute of the same element gets MiscTexts.Dx as its
                                // value if IsEqual matches its name to MiscTexts.Oj and its value
                                // to MiscTexts.Oo. Null-conditional access skips links without an
                                // owner node.
                                HtmlAttributeCollection cs = item.HtmlAttribute?.OwnerNode?.Attributes;
                                if (cs != null)
                                {
                                    foreach (HtmlAttribute c in cs)
                                    {
                                        if (ProgressMessenger.IsEqual(c.Name, MiscTexts.Oj) && ProgressMessenger.IsEqual(c.Value, MiscTexts.Oo))
                                        {
                                            c.Value = MiscTexts.Dx;
                                        }
                                    }
                                }
                            }
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // PageType 2 links are not rewritten in the DOM; they go to ml.Page for pm1.MatchLink
            // in RewritePage.
            ml.Page.AddRange(pageUrlModel.Where(p => p.PageType == 2).ToList());
        }

        /// <summary>
        /// 替换链接地址
        /// <param name="doc"></param>
        /// <param name="html"></param>
        /// </summary>
        private static bool ReplaceLinkUrlModel(SavedFileLookup dict, FileItem obj, ref HtmlDocument doc, string html, List<ReplacementPair> mum, ref LinkSet ml)
        {
            //替换LinkUrl地址
            DataModel doubleExtractResultModel = new DataModel();
            // GetLinkUrl fills A1 with link entries. LinkType 1 entries are rewritten through
            // their attribute and LinkType 2 entries through their element's inner HTML; LinkType
            // 3 entries are only passed on to ml.Link.
            HyperLinkParser.GetLinkUrl(new HtmlParseContext()
            {
                Doc = doc,
                Html = html,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel);

            List<CssLink> linkUrlModel = doubleExtractResultModel.A1.Where(p => p.LinkType == 1).ToList();

            // result turns true if MarkerMasker.B returns true for any type-1 attribute. The call
            // sits before the try, so it runs for every item even when the rewrite below fails or
            // finds nothing.
            bool result = false;
            linkUrlModel.ForEach(item =>
            {
                if (MarkerMasker.B(item.HtmlAttribute))
                {
                    result = true;
                }
                try
                {
                    string linkUrl = item.LinkUrl;

                    //优先使用已保存的文件
                    if (dict.A9ObjectUrl.TryGetValue(linkUrl, out CssFile mck) && mck?.FilePath != null && mck.FileName != null)
                    {
                        // The saved-file lookup uses the raw LinkUrl, while the page lookup below
                        // uses the normalized form. A saved entry needs both FilePath and
                        // FileName, or the item falls through.
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, mck.FilePath + mck.FileName), mum);
                        return;
                    }

                    string tempUrl = linkUrl;
                    if (PatternStripper.IsNormalizing)
                    {
                        tempUrl = PatternStripper.Normalize(tempUrl);
                    }

                    //存在页面直接替换
                    if (dict.A8ObjectUrl.TryGetValue(tempUrl, out string pageUrl))
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, pageUrl), mum);
                        return;
                    }

                    // UrlResolver.C is the last resort; if it returns false, the attribute keeps
                    // its original value.
                    if (UrlResolver.C(linkUrl, out string fileUrl))
                    {

                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(fileUrl, mum);
                        return;
                    }
                }
                catch (Exception)
                {
                }
            });
            linkUrlModel = doubleExtractResultModel.A1.Where(p => p.LinkType == 2).ToList();
            linkUrlModel.ForEach(item =>
            {
                try
                {
                    string linkUrl = item.LinkUrl;

                    //优先使用已保存的文件
                    if (dict.A9ObjectUrl.TryGetValue(linkUrl, out CssFile mck) && mck?.FilePath != null && mck.FileName != null)
                    {
                        string newFileUrl = ProgressMessenger.Trp(obj.FilePath + obj.FileName, mck.FilePath + mck.FileName);
                        // string.Replace swaps every occurrence of LinkHref in the element's inner
                        // HTML, so an href written twice in one block changes in both places; the
                        // whole new inner HTML is what passes through AddMap.
                        item.HtmlNode.InnerHtml = ProgressMessenger.AddMap(item.HtmlNode.InnerHtml.Replace(item.LinkHref, newFileUrl), mum);
                        return;
                    }

                    // Type-2 entries have no page lookup, only the saved file and then
                    // UrlResolver.C.
                    if (UrlResolver.C(linkUrl, out string fileUrl))
                    {
                        item.HtmlNode.InnerHtml = ProgressMessenger.AddMap(item.HtmlNode.InnerHtml.Replace(item.LinkHref, fileUrl), mum);
                        return;
                    }
                }
                catch (Exception)
                {
                }
            });
            // The returned flag reflects only type-1 entries; type-2 entries never set it.
            ml.Link.AddRange(doubleExtractResultModel.A1.Where(p => p.LinkType == 3).ToList());
            return result;
        }

        /// <summary>
        /// 替换脚本地址
        /// <param name="doc"></param>
        /// <param name="html"></param>
        /// </summary>
        private static bool ReplaceScriptUrlModel(SavedFileLookup dict, FileItem obj, ref HtmlDocument doc, string html, List<ReplacementPair> mum, ref LinkSet ml)
        {
            DataModel doubleExtractResultModel = new DataModel();
            // Same shape as the link method, using A2 and ScriptType: type 1 by attribute, type 2
            // by inner HTML, and type 3 passed to ml.Script.
            HyperLinkParser.GetScriptUrl(new HtmlParseContext()
            {
                Doc = doc,
                Html = html,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel);
            List<ScriptLink> scriptUrlModel = doubleExtractResultModel.A2.Where(p => p.ScriptType == 1).ToList();

            // As with links, MarkerMasker.B is checked for every type-1 script before its rewrite
            // is tried.
            bool result = false;
            scriptUrlModel.ForEach(item =>
            {
                if (MarkerMasker.B(item.HtmlAttribute))
                {
                    result = true;
                }
                try
                {
                    string scriptUrl = item.ScriptUrl;
                    //优先使用已保存的文件
                    if (dict.A10ObjectUrl.TryGetValue(scriptUrl, out EmbedElement mcn) && mcn?.FilePath != null && mcn.FileName != null)
                    {
                        // Saved scripts come from A10ObjectUrl keyed by the raw ScriptUrl, with no
                        // normalization step.
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, mcn.FilePath + mcn.FileName), mum);
                        return;
                    }

                    // UrlResolver.D is the fallback for attribute scripts; when it returns false,
                    // the value stays as it was.
                    if (UrlResolver.D(scriptUrl, out string sciptNewMySiteRelativeUrl))
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(sciptNewMySiteRelativeUrl, mum);
                        return;
                    }

                }
                catch (Exception)
                {
                }
            });
            scriptUrlModel = doubleExtractResultModel.A2.Where(p => p.ScriptType == 2).ToList();
            scriptUrlModel.ForEach(item =>
            {
                try
                {
                    string scriptUrl = item.ScriptUrl;
                    //优先使用已保存的文件
                    if (dict.A10ObjectUrl.TryGetValue(scriptUrl, out EmbedElement mcn) && mcn?.FilePath != null && mcn.FileName != null)
                    {
                        string newFileUrl = ProgressMessenger.Trp(obj.FilePath + obj.FileName, mcn.FilePath + mcn.FileName);
                        // For inline scripts only a saved file is used. There is no UrlResolver
                        // fallback, and the new inner HTML is assigned without AddMap, so nothing
                        // from this branch enters mum.
                        item.HtmlNode.InnerHtml = item.HtmlNode.InnerHtml.Replace(item.ScriptHref, newFileUrl);
                        return;
                    }
                }
                catch (Exception)
                {
                }
            });
            ml.Script.AddRange(doubleExtractResultModel.A2.Where(p => p.ScriptType == 3).ToList());

            return result;
        }

        /// <summary>
        /// 替换图片外链
        /// <param name="doc"></param>
        /// <param name="html"></param>
        /// </summary>
        private static void ReplacePictureUrlModel(SavedFileLookup dict, FileItem obj, ref HtmlDocument doc, string html, List<ReplacementPair> mum, ref LinkSet ml)
        {
            DataModel doubleExtractResultModel = new DataModel();
            HyperLinkParser.GetPictureUrl(new HtmlParseContext()
            {
                Doc = doc,
                Html = html,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel);

            // Type-1 pictures are rewritten through their attribute using A11ObjectUrl, then
            // UrlResolver.E; type-3 pictures are passed to ml.Picture, and other types are not
            // touched here.
            List<PictureElement> pictureUrlModel = doubleExtractResultModel.A4.Where(p => p.PicutureType == 1).ToList();
            pictureUrlModel.ForEach(item =>
            {
                try
                {
                    string pictureUrl = item.PictureUrl;
                    //优先使用已保存的文件
                    if (dict.A11ObjectUrl.TryGetValue(pictureUrl, out PictureRecord mco) && mco?.FilePath != null && mco.FileName != null)
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, mco.FilePath + mco.FileName), mum);
                        return;
                    }

                    if (UrlResolver.E(pictureUrl, out string mNewMyFileUrl))
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(mNewMyFileUrl, mum);
                        return;
                    }
                }
                catch (Exception)
                {
                }
            });
            ml.Picture.AddRange(doubleExtractResultModel.A4.Where(p => p.PicutureType == 3).ToList());

        }

        /// <summary>
        /// 替换多图片外链
        /// <param name="doc"></param>
        /// </summary>
        private static void ReplacePictureSrcsetUrlModel(SavedFileLookup dict, FileItem obj, ref HtmlDocument doc, List<ReplacementPair> mum)
        {
            DataModel doubleExtractResultModel = new DataModel();
            // Unlike the picture call, GetPictureUrlSrcset is given no Html text. Type-1 entries
            // are single URLs handled per attribute, and type-2 entries are candidates inside one
            // multi-URL value.
            HyperLinkParser.GetPictureUrlSrcset(new HtmlParseContext()
            {
                Doc = doc,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel);

            List<PictureElement> pictureSrcsetModel = doubleExtractResultModel.A4.Where(p => p.PicutureType == 1).ToList();
            pictureSrcsetModel.ForEach(item =>
            {
                try
                {
                    string pictureUrl = item.PictureUrl;

                    //优先使用已保存的文件
                    if (dict.A11ObjectUrl.TryGetValue(pictureUrl, out PictureRecord mco) && mco?.FilePath != null && mco.FileName != null)
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, mco.FilePath + mco.FileName), mum);
                        return;
                    }

                    if (UrlResolver.E(pictureUrl, out string mNewMyFileUrl))
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(mNewMyFileUrl, mum);
                        return;
                    }

                }
                catch (Exception)
                {
                }
            });
            List<PictureElement> pictureUrlSrcsetModel = doubleExtractResultModel.A4.Where(p => p.PicutureType == 2).ToList();
            // Type-2 entries are grouped by the exact text of their attribute, so elements sharing
            // one value are rewritten once and all receive the same result.
            foreach (string itemHtmlAttribute in pictureUrlSrcsetModel
                .Select(p => p.HtmlAttribute.Value)
                .Distinct()
                .ToList())
            {
                try
                {
                    List<PictureElement> sameItems = pictureUrlSrcsetModel.Where(p => string.Equals(p.HtmlAttribute.Value, itemHtmlAttribute, StringComparison.Ordinal)).ToList();
                    string newPictureUrlHrefDescription = itemHtmlAttribute;
                    // Hrefs are de-duplicated by their exact text, so repeated candidates are
                    // replaced only once per value, and hrefs that differ only in case are each
                    // replaced. For example, "a.jpg 1x, b.jpg 2x" has a.jpg and b.jpg replaced in
                    // turn.
                    sameItems
                        .ToDist((p, q) => string.Equals(p.PictureHref, q.PictureHref, StringComparison.Ordinal))
                        .ToList()
                        .ForEach(p =>
                        {
                            string itemPictureUrl = p.PictureUrl;
                            // Only a whole candidate matches: the href starts the value or follows
                            // a comma, and ends at a space, a comma or the end, so an href that is
                            // a substring of another candidate leaves that candidate alone.
                            var candidate = new System.Text.RegularExpressions.Regex(@"(?<=(^|,)\s*)" + System.Text.RegularExpressions.Regex.Escape(p.PictureHref) + @"(?=[\s,]|$)");

                            //优先使用已保存的文件
                            if (dict.A11ObjectUrl.TryGetValue(itemPictureUrl, out PictureRecord mco) && mco?.FilePath != null && mco.FileName != null)
                            {
                                string replaceNewPictureHref = ProgressMessenger.Trp(obj.FilePath + obj.FileName, mco.FilePath + mco.FileName);
                                // A MatchEvaluator is used instead of a replacement string, so a
                                // '$' in the new path is inserted as-is and not read as a group
                                // reference.
                                newPictureUrlHrefDescription = candidate.Replace(newPictureUrlHrefDescription, m => replaceNewPictureHref);
                            }
                            else if (UrlResolver.E(itemPictureUrl, out string mNewMyFileUrl2))
                            {
                                newPictureUrlHrefDescription = candidate.Replace(newPictureUrlHrefDescription, m => mNewMyFileUrl2);
                            }

                        });
                    // Every element in the group gets the same text. When no candidate resolved,
                    // the original value still passes through AddMap, and an exception skips the
                    // whole group.
                    sameItems.ForEach(p => p.HtmlAttribute.Value = ProgressMessenger.AddMap(newPictureUrlHrefDescription, mum));
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 替换视频外链
        /// <param name="doc"></param>
        /// </summary>
        private static void ReplaceFlashUrlModel(SavedFileLookup dict, FileItem obj, ref HtmlDocument doc, List<ReplacementPair> mum)
        {
            DataModel doubleExtractResultModel = new DataModel();
            HyperLinkParser.GetFlashUrl(new HtmlParseContext()
            {
                Doc = doc,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel);

            // All A6 entries are handled, with no type filter and nothing passed to ml.
            doubleExtractResultModel.A6.ForEach(item =>
            {
                try
                {
                    string flashUrl = item.FlashUrl;
                    //优先使用已保存的文件
                    if (dict.A14ObjectUrl.TryGetValue(flashUrl, out FlashRecord mcp) && mcp?.FilePath != null && mcp.FileName != null)
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(ProgressMessenger.Trp(obj.FilePath + obj.FileName, mcp.FilePath + mcp.FileName), mum);
                        return;
                    }
                    // UrlResolver.F is not given the flash URL, so its fallback takes no input
                    // from the item.
                    if (UrlResolver.F(out string mNewMyFileUrl))
                    {
                        item.HtmlAttribute.Value = ProgressMessenger.AddMap(mNewMyFileUrl, mum);
                        return;
                    }

                }
                catch (Exception)
                {
                }
            });

        }

        /// <summary>
        /// 替换文件外链
        /// <param name="doc"></param>
        /// </summary>
        private static void ReplaceFileUrlModel(FileItem obj, ref HtmlDocument doc, string html, ref LinkSet ml)
        {
            DataModel doubleExtractResultModel = new DataModel();
            HyperLinkParser.GetFileUrl(new HtmlParseContext()
            {
                Doc = doc,
                Html = html,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel);
            // File references are not rewritten in the DOM. The type-1 entries replace ml.File
            // outright rather than being appended, and pm1.MatchLink gets them later.
            ml.File = doubleExtractResultModel.A16.Where(p => p.FileType == 1).ToList();
        }

        /// <summary>
        /// 替换Css外链
        /// <param name="doc"></param>
        /// </summary>
        private static List<KeyValue> ReplaceCssDocUrlModel(SavedFileLookup dict, FileItem obj, HtmlDocument doc)
        {
            // Returns pairs of original href text and new URL instead of editing doc; RewritePage
            // applies them to the serialized page.
            List<KeyValue> ds = new List<KeyValue>();
            DataModel doubleExtractResultModel = new DataModel();
            // GetCssDocUrl is given ParserSettings.C and fills A3, A5 and A1, each handled by its
            // own loop below.
            HyperLinkParser.GetCssDocUrl(new HtmlParseContext()
            {
                Doc = doc,
                Guid = obj.Guid,
                Url = obj.ObjectUrl,
                ResUri = obj.ResUrl.ToBothUri(obj.ObjectUrl),
            }, ref doubleExtractResultModel, ParserSettings.C);

            //替换背景图片
            foreach (var item in doubleExtractResultModel.A3.Where(p => p.BgImgHref.Length > 4).OrderByDescending(p => p.BgImgHref.Length).ToList())
            {
                try
                {
                    // Background hrefs of four characters or fewer are skipped, and the rest are
                    // handled longest first, for example "img/bg.png" (10) before "bg.png" (6).
                    string bgImgUrl = item.BgImgUrl;
                    //优先使用已保存的文件
                    if (dict.A12ObjectUrl.TryGetValue(bgImgUrl, out BackgroundImageItem mcf) && mcf?.FilePath != null && mcf.FileName != null)
                    {
                        string savedFileUrl = ProgressMessenger.Trp(obj.FilePath + obj.FileName, mcf.FilePath + mcf.FileName);
                        ds.Add(new KeyValue(item.BgImgHref, savedFileUrl));
                        continue;
                    }
                    // A saved background image comes from A12ObjectUrl; otherwise UrlResolver.E is
                    // used, the same resolver as for pictures.
                    if (UrlResolver.E(bgImgUrl, out string msFile))
                    {
                        ds.Add(new KeyValue(item.BgImgHref, msFile));
                        continue;
                    }

                }
                catch (Exception)
                {
                }
            }


            //替换字体
            foreach (var item in doubleExtractResultModel.A5)
            {
                try
                {
                    // Fonts use A13ObjectUrl and UrlResolver.G with no length filter here, though
                    // the caller still drops keys of four characters or fewer.
                    string fonUrl = item.FontUrl;
                    //优先使用已保存的文件
                    if (dict.A13ObjectUrl.TryGetValue(fonUrl, out FontRecord mcg) && mcg?.FilePath != null && mcg.FileName != null)
                    {
                        string savedFileUrl = ProgressMessenger.Trp(obj.FilePath + obj.FileName, mcg.FilePath + mcg.FileName);
                        ds.Add(new KeyValue(item.FontHref, savedFileUrl));
                        continue;
                    }
                    if (UrlResolver.G(fonUrl, out string msFile))
                    {
                        ds.Add(new KeyValue(item.FontHref, msFile));
                        continue;
                    }

                }
                catch (Exception)
                {
                }
            }
            //替换链接文件
            foreach (var item in doubleExtractResultModel.A1)
            {
                try
                {
                    // Linked files here use the same A9ObjectUrl and UrlResolver.C as the link
                    // elements, but every A1 entry is included regardless of its type.
                    string linkUrl = item.LinkUrl;
                    //优先使用已保存的文件
                    if (dict.A9ObjectUrl.TryGetValue(linkUrl, out CssFile mck) && mck?.FilePath != null && mck.FileName != null)
                    {
                        string savedFileUrl = ProgressMessenger.Trp(obj.FilePath + obj.FileName, mck.FilePath + mck.FileName);
                        ds.Add(new KeyValue(item.LinkHref, savedFileUrl));
                        continue;
                    }
                    if (UrlResolver.C(linkUrl, out string msFile))
                    {
                        ds.Add(new KeyValue(item.LinkHref, msFile));
                        continue;
                    }

                }
                catch (Exception)
                {
                }
            }

            // Keys may repeat across the three loops; RewritePage collapses them through ToDict
            // after sorting.
            return ds;
        }
    }
}
