using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Tool.Common;
using Tool.Models;
using Tool.Parse;
using Xunit;

// The jobs keep their state in static classes (AppGlobals, AppSettings, SharedState); tests that set it must
// not run at the same time as others that read it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tool.Tests
{
    /// <summary>
    /// Tool.Parse: the links, scripts, styles and images found in a page, as Tool.Handler asks for them
    /// (HyperLinkParser, PageParser, ResourceParser). Links are resolved against
    /// the page address, or against the base tag when the page has one.
    /// </summary>
    public class ParseTests : IDisposable
    {
        /// <summary>
        /// The page sits two folders deep, so ../, / and bare relative links all resolve to
        /// different places. For example, ../css/site.css becomes /a/css/site.css.
        /// </summary>
        private const string PageUrl = "http://127.0.0.1/a/b/page.html";

        /// <summary>
        /// Each element covers one parser case: a conditional comment, inline style, data: image,
        /// srcset, iframe, embed, javascript: link and a foreign host.
        /// </summary>
        private const string Html = @"<html><head>
<title>t</title>
<link rel=""stylesheet"" href=""../css/site.css"">
<link rel=""preload"" href=""font.woff2"">
<script src=""js/app.js""></script>
<!--[if lt IE 9]><script src=""ie.js""></script><![endif]-->
<style>@import ""print.css""; .x{background:url(img/bg.png)} @font-face{font-family:f;src:url(fonts/f.woff)}</style>
</head><body>
<a href=""next.html"">1</a>
<a href=""/c/d.html#top"">2</a>
<a href=""http://other.host/e.html"">3</a>
<a href=""javascript:void(0)"">4</a>
<iframe src=""frame.html""></iframe>
<img src=""../img/logo.png"">
<img src=""data:image/png;base64,iVBORw0KGgo="">
<img srcset=""s-1.jpg 1x, s-2.jpg 2x"">
<div style=""background:url(/img/div.png)""></div>
<embed src=""movie.swf"">
</body></html>";

        /// <summary>
        /// Field initializers run before the constructor, so these hold the settings from before
        /// the test for Dispose to restore.
        /// </summary>
        private readonly List<SelectorRule> b3 = AppSettings.LinkSelectors, b4 = AppSettings.ImageSelectors, b5 = AppSettings.SrcsetSelectors, c1 = AppSettings.ScriptSelectors;
        private readonly List<string> g4 = AppSettings.UnparsedPrefixes, hosts = SharedState.Hosts;
        private readonly HashSet<string> g7 = AppSettings.PreloadRels;

        public ParseTests()
        {
            // Reset runs in both the constructor and Dispose, so every test starts unlicensed
            // unless it calls Licensed.
            Reset();
            AppSettings.LinkSelectors = new List<SelectorRule> { new SelectorRule("a[href]", "href"), new SelectorRule("iframe[src]", "src") };
            AppSettings.ImageSelectors = new List<SelectorRule> { new SelectorRule("img[src]", "src") };
            AppSettings.SrcsetSelectors = new List<SelectorRule> { new SelectorRule("img[srcset]", "srcset") };
            AppSettings.ScriptSelectors = new List<SelectorRule> { new SelectorRule("script[src]", "src") };
            AppSettings.UnparsedPrefixes = new List<string> { "javascript:", "mailto:", "#" };
            AppSettings.PreloadRels = new HashSet<string> { "preload" };
            SharedState.Hosts = new List<string> { "127.0.0.1" };
        }

        public void Dispose()
        {
            Reset();
            AppSettings.LinkSelectors = b3; AppSettings.ImageSelectors = b4; AppSettings.SrcsetSelectors = b5; AppSettings.ScriptSelectors = c1; AppSettings.UnparsedPrefixes = g4; AppSettings.PreloadRels = g7;
            SharedState.Hosts = hosts;
        }

        private static void Reset()
        {
            AppGlobals.A19 = false;
            AppGlobals.A10 = 0;
            AppGlobals.A15 = false;
        }

        /// <summary>
        /// A licensed install: an unlicensed one skips hyperlinks at random (Hrs.C) and reads no
        /// scripts inside comments.
        /// </summary>
        private static void Licensed()
        {
            AppGlobals.A19 = true;
        }

        private static HtmlParseContext Context(string html = Html, string url = PageUrl)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            // Each context gets a new Guid so the tests can check that results carry their page's
            // Guid. BaseUrl is left unset for the parser to fill.
            return new HtmlParseContext { Doc = doc, Html = html, Guid = Guid.NewGuid(), Url = url, ResUri = new Uri(url) };
        }

        #region 超链接

        [Fact]
        public void HyperlinksAreResolvedAgainstThePageAndFiltered()
        {
            Licensed();
            var ctx = Context();

            var links = HyperLinkParser.GetHyperLinkUrl(false, ctx, false, false, true);

            // Relative and root-relative links resolve against the page, the fragment is dropped,
            // javascript: is skipped and the other host is left out.
            Assert.Equal(new[] { "http://127.0.0.1/a/b/next.html", "http://127.0.0.1/c/d.html", "http://127.0.0.1/a/b/frame.html" },
                links.Select(p => p.PageHyperLinkToUrl).ToArray());
            Assert.All(links, p => Assert.Equal(ctx.Guid, p.PageGuid));
            Assert.All(links, p => Assert.Equal(1, p.PageType));
            // PageHyperLink keeps the text exactly as it stood in the page.
            Assert.Equal("next.html", links[0].PageHyperLink);
            Assert.Equal("href", links[0].HtmlAttribute.Name);
            Assert.True(links.Single(p => p.PageHyperLink == "frame.html").IsIframe);

            // With every domain allowed the other host is kept.
            var all = HyperLinkParser.GetHyperLinkUrl(true, Context(), false, false, false);
            Assert.Contains("http://other.host/e.html", all.Select(p => p.PageHyperLinkToUrl));
            Assert.All(all, p => Assert.Null(p.HtmlAttribute));
        }

        [Fact]
        public void ExclusionAndInclusionWordsFilterHyperlinks()
        {
            Licensed();
            // The upper-case word still removes next.html, so exclusion ignores case.
            AppSettings.ExcludeWords = new List<string> { "NEXT" };
            AppSettings.A2 = new List<string> { "/a/" };
            try
            {
                var links = HyperLinkParser.GetHyperLinkUrl(false, Context(), true, true, false);

                // Only frame.html passes both filters: next.html holds the excluded word, and
                // /c/d.html lacks "/a/".
                Assert.Equal(new[] { "http://127.0.0.1/a/b/frame.html" }, links.Select(p => p.PageHyperLinkToUrl).ToArray());
            }
            finally
            {
                AppSettings.ExcludeWords = new List<string>();
                AppSettings.A2 = new List<string>();
            }
        }

        [Fact]
        public void BaseTagDecidesWhereRelativeLinksPoint()
        {
            Licensed();
            // The root-relative base href replaces /a/b/ as the folder that relative links resolve
            // against.
            var html = Html.Replace("<title>t</title>", @"<title>t</title><base href=""/root/"">");
            var ctx = Context(html);

            var links = HyperLinkParser.GetHyperLinkUrl(false, ctx, false, false, false);
            var model = new DataModel();
            // Script addresses follow the same base tag that the hyperlink parser found.
            HyperLinkParser.GetScriptUrl(ctx, ref model);

            Assert.Equal("http://127.0.0.1/root/next.html", links[0].PageHyperLinkToUrl);
            Assert.Equal(new Uri("http://127.0.0.1/root/"), ctx.BaseUrl);
            Assert.Equal("http://127.0.0.1/root/js/app.js", model.A2[0].ScriptUrl);

            var doc = ctx.Doc;
            // The base tag is removed from the document that was passed in.
            HyperLinkParser.RemovePageBaseTag(ref doc);
            Assert.Null(doc.DocumentNode.SelectSingleNode("//base"));
        }

        #endregion

        #region 资源

        [Fact]
        public void ScriptsAreFoundInTagsAndInComments()
        {
            var model = new DataModel();
            HyperLinkParser.GetScriptUrl(Context(), ref model);

            // Unlicensed: scripts inside comments are not read.
            Assert.Equal(new[] { "http://127.0.0.1/a/b/js/app.js" }, model.A2.Select(p => p.ScriptUrl).ToArray());
            Assert.Equal("js/app.js", model.A2[0].ScriptHref);
            Assert.Equal(1, model.A2[0].ScriptType);
            Assert.False(model.A2[0].IsDownload);

            // When licensed, the same page also yields the commented script, with type 2 and the
            // comment as its node.
            Licensed();
            model = new DataModel();
            HyperLinkParser.GetScriptUrl(Context(), ref model);

            var comment = model.A2.Single(p => p.ScriptType == 2);
            Assert.Equal("http://127.0.0.1/a/b/ie.js", comment.ScriptUrl);
            Assert.Equal(HtmlNodeType.Comment, comment.HtmlNode.NodeType);
        }

        [Fact]
        public void StylesheetsAreFoundAndPreloadsMarked()
        {
            var model = new DataModel();
            HyperLinkParser.GetLinkUrl(Context(), ref model);

            // Only rel values listed in PreloadRels are marked IsPreFile, so font.woff2 is marked
            // and site.css is not.
            Assert.Equal(new[] { "http://127.0.0.1/a/css/site.css", "http://127.0.0.1/a/b/font.woff2" }, model.A1.Select(p => p.LinkUrl).ToArray());
            Assert.Equal("../css/site.css", model.A1[0].LinkHref);
            Assert.False(model.A1[0].IsPreFile);
            Assert.True(model.A1[1].IsPreFile);
            Assert.All(model.A1, p => Assert.Equal(1, p.LinkType));
        }

        [Fact]
        public void ImagesAreFoundWithoutInlineOnesAndSrcsetIsSplit()
        {
            var model = new DataModel();
            var ctx = Context();
            HyperLinkParser.GetPictureUrl(ctx, ref model);
            HyperLinkParser.GetPictureUrlSrcset(ctx, ref model);

            // The data: image is never collected, so only the one img src remains.
            Assert.Equal(new[] { "http://127.0.0.1/a/img/logo.png" }, model.A4.Where(p => p.PicutureType == 1).Select(p => p.PictureUrl).ToArray());
            // srcset is split on commas and the 1x and 2x descriptors are removed. Each file keeps
            // its own href.
            Assert.Equal(new[] { "http://127.0.0.1/a/b/s-1.jpg", "http://127.0.0.1/a/b/s-2.jpg" }, model.A4.Where(p => p.PicutureType == 2).Select(p => p.PictureUrl).ToArray());
            Assert.Equal(new[] { "s-1.jpg", "s-2.jpg" }, model.A4.Where(p => p.PicutureType == 2).Select(p => p.PictureHref).ToArray());

            // Pictures whose address holds an excluded word are dropped.
            AppSettings.ImageExcludeWords = new List<string> { "LOGO" };
            try
            {
                model = new DataModel();
                HyperLinkParser.GetPictureUrl(Context(), ref model);
                Assert.Empty(model.A4);
            }
            finally
            {
                AppSettings.ImageExcludeWords = new List<string>();
            }
        }

        [Fact]
        public void FlashIsFoundInEmbedTags()
        {
            var model = new DataModel();
            HyperLinkParser.GetFlashUrl(Context(), ref model);

            Assert.Equal("http://127.0.0.1/a/b/movie.swf", model.A6.Single().FlashUrl);
        }

        [Fact]
        public void StylesInThePageGiveBackgroundsFontsAndImports()
        {
            var model = new DataModel();
            var texts = HyperLinkParser.GetCssDocUrl(Context(), ref model, new ResourceOptions { BgImg = true, Font = true, Link = true });

            // There are two style texts, the style block and the div's style attribute.
            Assert.Equal(2, texts.Count);
            // The two style texts give backgrounds in no asserted order, hence the sort.
            Assert.Equal(new[] { "http://127.0.0.1/a/b/img/bg.png", "http://127.0.0.1/img/div.png" }, model.A3.Select(p => p.BgImgUrl).OrderBy(p => p).ToArray());
            Assert.Contains(model.A3, p => p.BgImgHref == "img/bg.png");
            Assert.Equal("http://127.0.0.1/a/b/fonts/f.woff", model.A5.Single().FontUrl);
            // @import counts as a stylesheet link and goes into A1.
            Assert.Equal("http://127.0.0.1/a/b/print.css", model.A1.Single().LinkUrl);

            // Each kind is collected only when its switch is on.
            model = new DataModel();
            HyperLinkParser.GetCssDocUrl(Context(), ref model, new ResourceOptions { Font = true });
            Assert.Empty(model.A3);
            Assert.Empty(model.A1);
            Assert.Single(model.A5);
        }

        [Fact]
        public void LinksFoundInAScriptResolveAgainstItsPage()
        {
            var script = new EmbedElement { ObjectUrl = "http://127.0.0.1/js/app.js", PageUrl = PageUrl, PageGuid = Guid.NewGuid(), ScriptUrlGuid = Guid.NewGuid() };
            var buckets = new ParseBuckets();

            // The escaped slashes are undone, and ../ resolves against the script's page (/a/b/),
            // not the script's own address, giving /a/img/x.png. The empty entry gives nothing.
            ResourceParser.AddPictureLinks(script, new List<string> { @"..\/img\/x.png", "" }, ref buckets);
            ResourceParser.AddPageLinks(script, new List<string> { "http:\\/\\/127.0.0.1\\/p.html" }, ref buckets);

            var picture = buckets.Picture.Single();
            Assert.Equal("http://127.0.0.1/a/img/x.png", picture.ToUrl);
            Assert.Equal(@"..\/img\/x.png", picture.Link);
            Assert.Equal(script.ScriptUrlGuid, picture.ScriptGuid);
            Assert.Equal("http://127.0.0.1/p.html", buckets.Page.Single().ToUrl);

            // Unlicensed, nothing is searched in script text.
            var found = ResourceParser.FindLinks("var a = '/img/y.png';");
            Assert.Empty(found.Picture);
            Assert.Empty(found.Page);
        }

        [Fact]
        public void AnUnlicensedInstallParsesNoPageResources()
        {
            SettingsLoader.Initialize(new SiteSettings());

            var result = PageParser.GetPageUrl(new ResourceRecord { FileCustomType = 1, ObjectUrl = PageUrl, PageGuid = Guid.NewGuid() });

            Assert.Empty(result.A1);
            Assert.Empty(result.A2);
            Assert.Empty(result.A4);
            Assert.False(StringExtensions2.Hm(MemorySlot.Slot1));
        }

        #endregion
    }
}
