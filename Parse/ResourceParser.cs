/*
 * Pulls link text out of script content into four buckets (pictures, scripts, stylesheets and
 * pages) and turns such link lists into PageLink3 records tied to their source page and script.
 * FindLinks runs one extraction per bucket, and only when that bucket's rule set on
 * AccessRuleStore is non-null. Each bucket's results are deduplicated, stripped of trailing
 * backslashes and surrounding whitespace, and ordered longest first. The four Add*Links methods
 * each append to one list of a ParseBuckets through the shared GetValue helper. GetValue pairs
 * every link with the value StringExtensions2.Tru builds from the page Uri, and drops links whose
 * value is blank.
 */
using DwrUtility;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Common;
using Tool.Models;

namespace Tool.Parse
{
    /// <summary>
    /// js解析
    /// </summary>
    internal class ResourceParser
    {
        /// <summary>
        /// 解析js里包含的css、js、img、page连接
        /// </summary>
        internal static ScriptLinkTexts FindLinks(string content)
        {
            ScriptLinkTexts result = new ScriptLinkTexts();
            // When Gv.A19 is false the empty result is returned and no extraction runs, even for
            // non-empty content.
            if (!Gv.A19)
            {
                return result;
            }
            if (string.IsNullOrWhiteSpace(content))
            {
                return result;
            }

            if (AccessRuleStore.Gd != null)
            {
                var img_Datas = TermExtractor.A(content, AccessRuleStore.Gd, ElementKind.Gi);
                if (img_Datas != null)
                {
                    // Distinct runs before trimming, so raw matches that differ only by trailing
                    // backslashes or spaces still collapse into repeated entries; for example
                    // "a.js\\" and "a.js " both become "a.js".
                    var links = img_Datas.Distinct().Select(link => link.TrimEnd('\\').Trim()).OrderByDescending(p => p.Length).ToList();
                    result.Picture.AddRange(links);
                }
            }

            if (AccessRuleStore.Gb != null)
            {
                var js_Datas = TermExtractor.A(content, AccessRuleStore.Gb, ElementKind.Gj);
                if (js_Datas != null)
                {
                    var links = js_Datas.Distinct().Select(link => link.TrimEnd('\\').Trim()).OrderByDescending(p => p.Length).ToList();
                    result.Js.AddRange(links);
                }
            }

            if (AccessRuleStore.Gc != null)
            {
                var css_Datas = TermExtractor.A(content, AccessRuleStore.Gc, ElementKind.Gk);
                if (css_Datas != null)
                {
                    var links = css_Datas.Distinct().Select(link => link.TrimEnd('\\').Trim()).OrderByDescending(p => p.Length).ToList();
                    result.Css.AddRange(links);
                }
            }


            if (AccessRuleStore.Ga != null)
            {
                var Page_Datas = TermExtractor.A(content, AccessRuleStore.Ga, ElementKind.Gl);
                if (Page_Datas != null)
                {
                    var links = Page_Datas.Distinct().Select(link => link.TrimEnd('\\').Trim()).OrderByDescending(p => p.Length).ToList();
                    result.Page.AddRange(links);
                }
            }

            return result;
        }

        /// <summary>
        /// Null or empty input returns early. Only data.Js is appended to; the ref struct or
        /// reference itself is never reassigned here.
        /// </summary>
        internal static void AddJsLinks(EmbedElement param, List<string> links, ref ParseBuckets data)
        {
            if (links == null || links.Count == 0)
            {
                return;
            }

            GetValue(param, data.Js, links);
        }


        internal static void AddPictureLinks(EmbedElement param, List<string> links, ref ParseBuckets data)
        {
            if (links == null || links.Count == 0)
            {
                return;
            }

            GetValue(param, data.Picture, links);
        }

        internal static void AddCssLinks(EmbedElement param, List<string> links, ref ParseBuckets data)
        {
            if (links == null || links.Count == 0)
            {
                return;
            }

            GetValue(param, data.Css, links);
        }

        internal static void AddPageLinks(EmbedElement param, List<string> links, ref ParseBuckets data)
        {
            if (links == null || links.Count == 0)
            {
                return;
            }

            GetValue(param, data.Page, links);
        }


        private static void GetValue(EmbedElement param, List<PageLink3> data, List<string> links)
        {
            // If the page URL gives no Uri, the whole batch is skipped and the bucket is left
            // unchanged.
            var pageUri = param.PageUrl.ToUri();
            if (pageUri == null)
            {
                return;
            }

            List<PageLink3> temp = new List<PageLink3>();
            foreach (var link in links)
            {
                string a = StringExtensions2.Es(link);
                // The stored Link keeps the raw input text, while ToUrl comes from the transformed
                // value a.
                string preUrl = StringExtensions2.Tru(pageUri, a);
                if (!preUrl.IsWhiteSpace())
                {
                    temp.Add(new PageLink3()
                    {
                        PageGuid = param.PageGuid,
                        PageUrl = param.PageUrl,
                        ScriptGuid = param.ScriptUrlGuid,
                        ScriptUrl = param.ObjectUrl,
                        Link = link,
                        ToUrl = preUrl
                    });
                }
            }

            // Records are added in input order with no duplicate check, so repeated calls can add
            // the same link again.
            data.AddRange(temp);
        }



    }
}
