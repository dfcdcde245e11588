using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DwrUtility;
using ExCSS;
using Tool.Common;
using Tool.Models;

namespace Tool.Parse
{
    /// <summary>
    /// 样式解析：网页中的 style 和样式表文件里的背景图片、字体和导入的样式表。
    /// </summary>
    internal class CssLinkParser
    {
        /// <summary>
        /// The optional quote is captured, and \1 requires the same quote to close. For example
        /// url( 'a.png' ) yields a.png, and with no quote \1 matches empty.
        /// </summary>
        static readonly Regex RegexUrl = new Regex(@"url\(\s*(['""]?)(.*?)\1\s*\)", ComparerConstants.Sic);

        /// <summary>
        /// 按 pm 的开关，把样式中的背景图片（A3，BgImgType 1）、@font-face 的字体（A5）和 @import
        /// 的样式表（A1，LinkType 4）加入 dataModel。地址按 param.Uri 解析，同一原地址只记一次；
        /// 内嵌的 base64 图片不记。
        /// </summary>
        internal static void CollectLinks(StyleSheetContext param, ref DataModel dataModel, ResourceOptions pm)
        {
            // A null context, document or option set adds nothing.
            if (param?.Doc == null || pm == null)
            {
                return;
            }

            List<string> imgs = new List<string>();
            List<string> fonts = new List<string>();
            List<string> links = new List<string>();
            Walk(param.Doc, imgs, fonts, links);

            if (pm.BgImg)
            {
                // Duplicates are removed per kind before resolving, but a second call on the same
                // context adds them again with new Guids.
                foreach (var href in imgs.Distinct())
                {
                    // An address that resolves to blank is skipped.
                    string url = StringExtensions2.Tru(param.Uri, href);
                    if (!url.IsWhiteSpace())
                    {
                        dataModel.A3.Add(new BackgroundImage() { BgImgGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, BgImgHref = href, BgImgUrl = url, BgImgType = 1 });
                    }
                }
            }

            if (pm.Font)
            {
                foreach (var href in fonts.Distinct())
                {
                    string url = StringExtensions2.Tru(param.Uri, href);
                    if (!url.IsWhiteSpace())
                    {
                        dataModel.A5.Add(new FontElement() { FontGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, FontHref = href, FontUrl = url });
                    }
                }
            }

            if (pm.Link)
            {
                foreach (var href in links.Distinct())
                {
                    string url = StringExtensions2.Tru(param.Uri, href);
                    if (!url.IsWhiteSpace())
                    {
                        dataModel.A1.Add(new D8() { LinkGuid = Guid.NewGuid(), PageGuid = param.Guid, PageUrl = param.Url, LinkHref = href, LinkUrl = url, LinkType = 4, IsDownload = false });
                    }
                }
            }
        }

        /// <summary>
        /// @import 给出样式表，@font-face 的 src 给出字体，其它声明里的 url() 都当作背景图片。
        /// </summary>
        private static void Walk(IStylesheetNode node, List<string> imgs, List<string> fonts, List<string> links)
        {
            switch (node)
            {
                // Rules matched in this switch return without visiting their children.
                case IImportRule import:
                    if (!import.Href.IsWhiteSpace())
                    {
                        links.Add(import.Href.Trim());
                    }
                    return;
                // This is matched before IProperty, so a font-face src is never taken as a
                // background image.
                case IFontFaceRule font:
                    fonts.AddRange(GetUrls(font.Source));
                    return;
                case IProperty property:
                    imgs.AddRange(GetUrls(property.Value));
                    return;
            }

            foreach (var child in node.Children)
            {
                Walk(child, imgs, fonts, links);
            }
        }

        private static IEnumerable<string> GetUrls(string value)
        {
            if (value.IsWhiteSpace())
            {
                return Enumerable.Empty<string>();
            }

            // Group 2 is the address without its quotes. Blank values and base64 images are
            // dropped.
            return RegexUrl.Matches(value).Cast<Match>()
                .Select(m => m.Groups[2].Value.Trim())
                .Where(p => !p.IsWhiteSpace() && !StringExtensions2.IsBase64Img(p));
        }
    }
}
