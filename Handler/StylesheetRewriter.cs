/*
 * Rewrites the resource references in a downloaded CSS file and saves the result. It parses the
 * sheet and collects its background, font and linked-stylesheet references. Each reference found
 * in the saved-file lookup is mapped to a path relative from the CSS file to the saved file;
 * otherwise the matching UrlResolver method may supply a replacement. All replacements are applied
 * at once, and the text passes through ContentTransformer.B. Empty or whitespace content skips
 * parsing but is still written.
 */
using DwrUtility;
using DalsaVel;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Common;
using Tool.Models;
using Tool.Parse;

namespace Tool.Handler
{

    /// <summary>
    /// 改写外部样式表中的资源引用
    /// </summary>
    internal class StylesheetRewriter
    {
        /// <summary>
        /// 将外部样式表中的资源引用改写为本地路径并保存
        /// </summary>
        internal static void Rewrite(SavedFileLookup dict, CssFile css)
        {
            var cont = ProgressMessenger.ReadSheet<CssFile>(css);
            if (!string.IsNullOrWhiteSpace(cont))
            {
                var sheet = ProgressMessenger.AsStyleSheet(cont);
                var m1 = new DataModel();
                // CollectLinks fills m1 through the ref argument; A3, A5 and A1 are then read as
                // background, font and stylesheet references.
                CssLinkParser.CollectLinks(new StyleSheetContext()
                {
                    Doc = sheet,
                    Guid = css.Guid,
                    Url = css.ObjectUrl,
                    Uri = ProgressMessenger.ToUri2(css.ObjectUrl)
                }, ref m1, ParserSettings.C);

                var li = new List<KeyValue>();

                //背景
                m1.A3.ForEach(item =>
                {
                    // Any exception for one reference drops only that reference; the other
                    // references are still processed.
                    try
                    {
                        var url = item.BgImgUrl;
                        // A lookup hit counts only if both FilePath and FileName are set;
                        // otherwise the resolver fallback is tried.
                        if (dict.A12ObjectUrl.TryGetValue(url, out var im) && im?.FilePath != null && im.FileName != null)
                        {
                            var pa = ProgressMessenger.Trp(css.FilePath + css.FileName, im.FilePath + im.FileName);
                            li.Add(new KeyValue(item.BgImgHref, pa));
                            // This return leaves only the lambda, so the loop moves on without
                            // also adding the fallback.
                            return;
                        }

                        if (UrlResolver.E(url, out var pat))
                        {
                            li.Add(new KeyValue(item.BgImgHref, pat));
                        }
                    }
                    catch (Exception)
                    {
                    }
                });


                //字体
                m1.A5.ForEach(item =>
                {
                    try
                    {
                        var url = item.FontUrl;
                        // Same rule as for backgrounds, but using the font lookup and the font
                        // resolver G.
                        if (dict.A13ObjectUrl.TryGetValue(url, out var im) && im?.FilePath != null && im.FileName != null)
                        {
                            var pa = ProgressMessenger.Trp(css.FilePath + css.FileName, im.FilePath + im.FileName);
                            li.Add(new KeyValue(item.FontHref, pa));
                            return;
                        }

                        if (UrlResolver.G(url, out var pat))
                        {
                            li.Add(new KeyValue(item.FontHref, pat));
                        }
                    }
                    catch (Exception)
                    {
                    }
                });

                //外部样式表
                m1.A1.ForEach(item =>
                {
                    try
                    {
                        var url = item.LinkUrl;
                        // Linked stylesheets use their own lookup and resolver C, so imported
                        // sheets point at their saved copies.
                        if (dict.A9ObjectUrl.TryGetValue(url, out var im) && im?.FilePath != null && im.FileName != null)
                        {
                            var pa = ProgressMessenger.Trp(css.FilePath + css.FileName, im.FilePath + im.FileName);
                            li.Add(new KeyValue(item.LinkHref, pa));
                            return;
                        }

                        if (UrlResolver.C(url, out var pat))
                        {
                            li.Add(new KeyValue(item.LinkHref, pat));
                        }
                    }
                    catch (Exception)
                    {
                    }
                });

                // Longest hrefs come first so that, e.g., "img/a.png" is replaced before the
                // shorter "a.png" could alter part of it. Repeated hrefs collapse to one key.
                var dic = li.OrderByDescending(p => p.Key.Length).ToDict(p => p.Key, p => p.Value, true);
                cont = cont.ReplaceNew(dic, true);
                cont = ContentTransformer.B(cont);
            }

            // Runs on both paths, so an empty sheet is written back unchanged.
            ResourceExporter.WriteTextFile(css, cont);
        }

    }
}
