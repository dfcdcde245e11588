using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tool.Common;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// Rules of Tool.Common that the download jobs rest on. Most processors apply only to a
    /// licensed install (AppGlobals.A19); a test that needs one sets it through Licensed and puts it
    /// back. Every test starts from an unlicensed install and the default settings.
    /// </summary>
    public class CommonTests : IDisposable
    {
        public CommonTests()
        {
            Reset();
        }

        public void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Runs before and after every test, because xUnit builds a new instance per test and calls
        /// Dispose; a test that fails midway still leaves the statics cleared for the next one.
        /// </summary>
        private static void Reset()
        {
            AppGlobals.A19 = false;
            AppGlobals.A10 = 0;
            AppGlobals.A15 = false;
            SharedState.Config = new SiteSettings();
        }

        /// <summary>
        /// Only the configure call goes inside. The processors take A19 into account when
        /// configured, so the asserts that follow run unlicensed yet still see the licensed rules.
        /// The finally puts the previous value back even if the action throws.
        /// </summary>
        private static void Licensed(Action action)
        {
            var before = AppGlobals.A19;
            AppGlobals.A19 = true;
            try
            {
                action();
            }
            finally
            {
                AppGlobals.A19 = before;
            }
        }

        #region 链接与路径

        [Fact]
        public void UrlIsRepairedAndItsSlashesCollapsed()
        {
            // Escaped slashes are unescaped first, then doubled slashes after the host collapse to
            // one, so a//b becomes a/b.
            Assert.Equal("http://127.0.0.1/a/b.js", @"http:\/\/127.0.0.1\/a\/\/b.js".NormalizeUrl());
            Assert.Equal("https://127.0.0.1/a/b.css", "https://127.0.0.1//a//b.css".NormalizeUrl());
            // A scheme-relative URL keeps its leading //.
            Assert.Equal("//127.0.0.1/x.png", @"\/\/127.0.0.1\/x.png".NormalizeUrl());

            // A scheme missing its colon or its slashes is repaired before parsing; an empty
            // string gives null rather than an exception.
            Assert.Equal("http://127.0.0.1/a", "http//127.0.0.1/a".ToUri().AbsoluteUri);
            Assert.Equal("https://127.0.0.1/a", "https:127.0.0.1/a".ToUri().AbsoluteUri);
            Assert.Null("".ToUri());
        }

        [Fact]
        public void RelativePathClimbsOutOfTheSharedFolder()
        {
            // One ../ for each folder of the page below the shared prefix: a/b/c.html and
            // a/d/e.css share a/, so the path climbs once out of b.
            Assert.Equal("../d/e.css", "a/b/c.html".GetRelativePath("a/d/e.css"));
            // /news/2020/ shares only / with /img/, so the path climbs twice.
            Assert.Equal("../../img/x.png", "/news/2020/a.html".GetRelativePath("/img/x.png"));
            Assert.Equal("e.css", "a/c.html".GetRelativePath("a/e.css"));

            // With B1 set, the target comes back as given.
            SharedState.Config.B1 = true;
            Assert.Equal("a/d/e.css", "a/b/c.html".GetRelativePath("a/d/e.css"));
        }

        [Fact]
        public void RelativeLinksResolveAgainstThePageAndLoseTheFragment()
        {
            var page = new Uri("http://127.0.0.1/a/b/c.html");

            Assert.Equal("http://127.0.0.1/a/d.css", page.ToAbsoluteUrl("../d.css"));
            // The href is trimmed, the fragment dropped and the space escaped as %20; the next
            // case shows &amp; decoded to & before resolving.
            Assert.Equal("http://127.0.0.1/a/b/x%20y.png", page.ToAbsoluteUrl(" x y.png#top "));
            Assert.Equal("http://127.0.0.1/a/b/e.js?v=1&t=2", page.ToAbsoluteUrl("e.js?v=1&amp;t=2"));
            // Blank input gives an empty string, not the page URL.
            Assert.Equal("", page.ToAbsoluteUrl("  "));
        }

        [Fact]
        public void UrlBecomesFolderAndFileName()
        {
            // The folder keeps its leading and trailing slashes; the name has neither extension
            // nor query.
            UrlHelper.GetFileNameAndPath("http://127.0.0.1/static/img/logo.png?v=3", out var path, out var name, "index", ResourceType.D, null);
            Assert.Equal("/static/img/", path);
            Assert.Equal("logo", name);

            // A URL ending in a folder takes the default name passed in.
            UrlHelper.GetFileNameAndPath("http://127.0.0.1/", out path, out name, "index", ResourceType.A, null);
            Assert.Equal("/", path);
            Assert.Equal("index", name);

            // An unparsable URL maps to the name 404 in the root folder.
            UrlHelper.GetFileNameAndPath("not a url", out path, out name, "index", ResourceType.A, null);
            Assert.Equal("/", path);
            Assert.Equal("404", name);

            // Query values join the name, the first after a dash and the next after an underscore:
            // id=5&p=2 gives list-5_2.
            UrlHelper.GetFileNameAndPath("http://127.0.0.1/news/list.php?id=5&p=2", out path, out name, "index", ResourceType.A, null);
            Assert.Equal("/news/", path);
            Assert.Equal("list-5_2", name);
        }

        [Fact]
        public void FolderDropsDotSegmentsAndDecodes()
        {
            // Only the folder part is returned, always ending in a slash; an empty path or a file
            // at the root gives /.
            Assert.Equal("/", UrlHelper.GetPath(""));
            Assert.Equal("/", UrlHelper.GetPath("/a.html"));
            // Dot segments are dropped, not resolved: b/.. does not cancel b, so the folder is
            // /a/b/.
            Assert.Equal("/a/b/", UrlHelper.GetPath("/a/./b/../c.js"));
            Assert.Equal("/my dir/", UrlHelper.GetPath("/my%20dir/x.css"));
        }

        [Fact]
        public void ResourcePathAndNameAreUrlDecoded()
        {
            // Folder and name are percent-decoded; the extension is not part of FileName.
            var item = new FileItem { ObjectUrl = "http://127.0.0.1/%E5%9B%BE/a%20b.jpg" };

            item.SetPathAndName("index", ResourceType.D);

            Assert.Equal("/图/", item.FilePath);
            Assert.Equal("a b", item.FileName);
        }

        [Fact]
        public void UrlExtensionIgnoresTheQuery()
        {
            // The query is cut off before the extension is read, so v=1.2 does not yield .2. A
            // folder URL or an empty string has no extension.
            Assert.Equal(".js", "http://127.0.0.1/a/app.js?v=1.2".GetUrlExtension());
            Assert.Equal("", "http://127.0.0.1/a/".GetUrlExtension());
            Assert.Equal("", "".GetUrlExtension());
        }

        [Fact]
        public void LinkIsRewrittenEverywhereOncePerPageKeepingTheFragment()
        {
            // ReplaceLink records per page which hrefs it has rewritten. The first call changes
            // every occurrence, and the old fragment is carried onto the new href. A second call
            // for the same href and page leaves the text alone.
            var page = Guid.NewGuid();
            var html = "<a href=\"a.html#top\">1</a><a href=\"a.html#top\">2</a>";

            var once = html.ReplaceLink("a.html#top", "pages/a.html", page);
            Assert.Equal("<a href=\"pages/a.html#top\">1</a><a href=\"pages/a.html#top\">2</a>", once);

            Assert.Equal(html, html.ReplaceLink("a.html#top", "other.html", page));
            // An empty href is never replaced.
            Assert.Equal(html, html.ReplaceLink("", "other.html", Guid.NewGuid()));
        }

        [Fact]
        public void SameTargetNameWithOtherContentGetsANumberedName()
        {
            var a = new FileItem { FilePath = "/img/", FileName = "a", FileExtensionName = ".png", Md5Value = "1" };
            var b = new FileItem { FilePath = "/img/", FileName = "a", FileExtensionName = ".png", Md5Value = "2" };
            var c = new FileItem { FilePath = "/img/", FileName = "A", FileExtensionName = ".png", Md5Value = "1" };
            var d = new FileItem { FilePath = "/img/", FileName = "b", FileExtensionName = ".png", Md5Value = "3" };

            // Names compare without case, so a, b and c clash on /img/a.png and form the one
            // group; d only enters the set of taken paths.
            var groups = WebResourceHelper.GroupDuplicateFiles(new List<FileItem> { a, b, c, d }, out var paths);
            Assert.Single(groups);
            Assert.Contains("/img/b.png", paths);

            // In a group, a file with the same Md5Value as a name's holder keeps that name; other
            // content takes the next free number, so b becomes a1. All three members are returned.
            var renamed = WebResourceHelper.AssignUniqueFileNames(groups, paths, null, "");
            Assert.Equal(3, renamed.Count);
            Assert.Equal("a", a.FileName);
            Assert.Equal("A", c.FileName);
            Assert.Equal("a1", b.FileName);
        }

        [Fact]
        public void ArchivedUrlIsSavedUnderTheOriginalPathOnlyWhenLicensed()
        {
            // The /web/<timestamp>/ prefix is stripped only when PatternStripper is configured
            // under a licence.
            var url = "https://web.archive.org/web/20200101000000/http://127.0.0.1/a/b.png";
            var m = new SiteSettings { K2 = true };
            try
            {
                PatternStripper.Configure(m);
                UrlHelper.GetFileNameAndPath(url, out var path, out var name, "index", ResourceType.D, null);
                Assert.StartsWith("/web/20200101000000/", path);

                Licensed(() => PatternStripper.Configure(m));
                UrlHelper.GetFileNameAndPath(url, out path, out name, "index", ResourceType.D, null);
                Assert.Equal("/a/", path);
                Assert.Equal("b", name);
            }
            finally
            {
                // The stripper's configuration is static, so it is reset for the tests that
                // follow.
                PatternStripper.Configure(new SiteSettings());
            }
        }

        [Fact]
        public void BrokenLinksFollowTheDefaultsUnlessLicensed()
        {
            // With A15 and A16 at 0, an unlicensed install keeps the CSS URL as it is and the root
            // stays /.
            SharedState.Config.A15 = 0;
            SharedState.Config.A16 = 0;

            UrlRewriteSettings.LoadSettings(SharedState.Config);
            Assert.True(UrlRewriteSettings.TryGetCssUrl("http://127.0.0.1/a.css", out var css));
            Assert.Equal("http://127.0.0.1/a.css", css);
            Assert.True(UrlRewriteSettings.TryGetRoot(out var root, out _));
            Assert.Equal("/", root);

            // The same settings configured under a licence empty a broken CSS link and point a
            // broken image at 404.png.
            Licensed(() => UrlRewriteSettings.LoadSettings(SharedState.Config));
            Assert.True(UrlRewriteSettings.TryGetCssUrl("http://127.0.0.1/a.css", out css));
            Assert.Equal("", css);
            Assert.True(UrlRewriteSettings.Environ("http://127.0.0.1/a.png", out var img));
            Assert.Equal("404.png", img);

            UrlRewriteSettings.LoadSettings(new SiteSettings());
        }

        #endregion

        #region 下载计划

        [Fact]
        public void KnownErrorsAreDoneAndSavedFilesAreReused()
        {
            var missing = new FileItem { ObjectUrl = "http://127.0.0.1/gone.png" };
            var timedOut = new FileItem { ObjectUrl = "http://127.0.0.1/slow.png" };
            var saved = new FileItem { ObjectUrl = "http://127.0.0.1/ok.png" };
            var fresh = new FileItem { ObjectUrl = "http://127.0.0.1/new.png" };
            var plan = new DownloadPlan
            {
                FailedUrls = new Dictionary<string, DownloadError>
                {
                    { missing.ObjectUrl, new DownloadError { Url = missing.ObjectUrl, HttpStatusCode = 404 } },
                    { timedOut.ObjectUrl, new DownloadError { Url = timedOut.ObjectUrl, HttpStatusCode = 0 } },
                },
                SavedFiles = new Dictionary<string, TempFileInfo>
                {
                    { saved.ObjectUrl, new TempFileInfo { Url = saved.ObjectUrl, TempPathName = "t/", TempFileName = "f", ContentType = "image/png", FileExtensionName = ".png", FileCustomType = 2 } },
                },
            };

            // Only items still to fetch are returned. A recorded 404 is marked done with its
            // status. Status 0 is not final, so the timed-out URL is tried again. A saved file
            // gets status 200, its temp folder and extension, and goes to renders instead.
            var todo = new List<FileItem> { missing, timedOut, saved, fresh }.ExpList(plan, null, out var renders);

            Assert.Equal(new[] { timedOut, fresh }, todo);
            Assert.Equal(new[] { saved }, renders);
            Assert.True(missing.IsDown);
            Assert.Equal(404, missing.HttpStatusCode);
            Assert.Equal(200, saved.HttpStatusCode);
            Assert.Equal("t/", saved.TempFilePath);
            Assert.Equal(".png", saved.FileExtensionName);
        }

        #endregion

        #region 文本与页面处理

        [Fact]
        public void MetaTagsAreReplacedOnlyWhenLicensed()
        {
            var html = "<html><head><title>Old</title></head><body></body></html>";
            var m = new SiteSettings { E20 = true, E21 = "New title" };

            // E20 with E21 set replaces the title only when configured under a licence.
            MetaTagInjector.Configure(m);
            Assert.Equal(html, MetaTagInjector.ApplyMetaTags(html));

            Licensed(() => MetaTagInjector.Configure(m));
            Assert.Contains("<title>New title</title>", MetaTagInjector.ApplyMetaTags(html));

            MetaTagInjector.Configure(new SiteSettings());
            Assert.Equal(html, MetaTagInjector.ApplyMetaTags(html));
        }

        [Fact]
        public void KeywordsAreReplacedInTextOnlyWhenLicensed()
        {
            var html = "<p class=\"old\">old news</p>";
            // Each line is old|new. The line with nothing before the bar and the line without a
            // bar change nothing.
            var m = new SiteSettings { E1 = "old|new\r\n|ignored\r\nno bar" };

            KeywordReplacer.LoadRules(m);
            Assert.Equal(html, KeywordReplacer.ReplaceInHtml(html));

            Licensed(() => KeywordReplacer.LoadRules(m));
            // Only text content changes; the class value old stays.
            Assert.Equal("<p class=\"old\">new news</p>", KeywordReplacer.ReplaceInHtml(html));

            // Null settings clear the rules.
            KeywordReplacer.LoadRules(null);
            Assert.Equal(html, KeywordReplacer.ReplaceInHtml(html));
        }

        [Fact]
        public void KeywordBecomesALinkOutsideScriptsAndTitle()
        {
            var html = "<title>apple</title><p>apple pie</p><script>apple()</script>";
            var m = new SiteSettings { R7 = true, R8 = "apple\r\n", R9 = "http://127.0.0.1/fruit" };

            Licensed(() => KeywordLinker.Load(m));
            // Text inside title and script is left alone; only the paragraph's keyword becomes a
            // link.
            Assert.Equal("<title>apple</title><p><a href=\"http://127.0.0.1/fruit\">apple</a> pie</p><script>apple()</script>", KeywordLinker.ReplaceKeywords(html));

            KeywordLinker.Load(m);
            Assert.Equal(html, KeywordLinker.ReplaceKeywords(html));
        }

        [Fact]
        public void CanonicalLinkIsAddedOnlyWhenLicensedAndNotToTheIndexPage()
        {
            var html = "<html><head></head><body></body></html>";
            // ExceptIndexPages: every page but /index.html gets a canonical link built from E42
            // and the page path.
            var m = new SiteSettings { E40 = true, E41 = (int)IndexPageMode.ExceptIndexPages, E42 = "http://127.0.0.1" };

            ScriptInjector.Configure(m);
            Assert.Equal(html, ScriptInjector.RewriteHtml(html, "/news/a.html"));

            Licensed(() => ScriptInjector.Configure(m));
            Assert.Contains("<link rel=\"canonical\" href=\"http://127.0.0.1/news/a.html\" />", ScriptInjector.RewriteHtml(html, "/news/a.html"));
            Assert.Equal(html, ScriptInjector.RewriteHtml(html, "/index.html"));

            // Configured again unlicensed, which turns the static injector off for later tests.
            ScriptInjector.Configure(m);
        }

        [Fact]
        public void InlineEventHandlersAreStrippedOnlyWhenLicensed()
        {
            // Handler attributes match whatever their case or quote style.
            var html = "<a href=\"/\" onclick=\"go()\" onMouseOver='x()'>a</a>";
            var m = new SiteSettings { G7 = true };

            PatternFilter.Configure(m);
            Assert.Equal(html, PatternFilter.RemovePattern(html));

            Licensed(() => PatternFilter.Configure(m));
            Assert.Equal("<a href=\"/\">a</a>", PatternFilter.RemovePattern(html));

            PatternFilter.Configure(m);
        }

        [Fact]
        public void UserPatternsAreStrippedOnlyWhenLicensed()
        {
            var text = "a<!--ad-->b<!--ad2-->c";
            // Each non-blank line of G1 is one regex; whitespace-only lines are skipped.
            var m = new SiteSettings { G1 = "<!--ad\\d?-->\r\n  \r\n" };

            RegexRemover.Initialize(m);
            Assert.Equal(text, RegexRemover.RemoveMatches(text));

            Licensed(() => RegexRemover.Initialize(m));
            Assert.Equal("abc", RegexRemover.RemoveMatches(text));

            RegexRemover.Initialize(new SiteSettings());
            Assert.Equal(text, RegexRemover.RemoveMatches(text));
        }

        [Fact]
        public void SiteDomainsAreStrippedOnlyWhenLicensed()
        {
            var m = new SiteSettings { P1 = true, P2 = "cdn.example.org" };
            // The site URLs' hosts, port included, and the P2 lines are stripped, leaving
            // root-relative links. The empty URL in the list adds no filter.
            var urls = new List<string> { "http://127.0.0.1:8080/index.html", "" };
            var text = "<a href=\"http://127.0.0.1:8080/a.html\"></a><img src=\"//cdn.example.org/x.png\">";

            DomainFilter.BuildFilters(m, urls);
            // Unlicensed, no filter is built at all.
            Assert.False(DomainFilter.HasFilters);

            Licensed(() => DomainFilter.BuildFilters(m, urls));
            Assert.Equal("<a href=\"/a.html\"></a><img src=\"/x.png\">", DomainFilter.StripDomains(text));

            DomainFilter.BuildFilters(m, urls);
            Assert.Equal(text, DomainFilter.StripDomains(text));
        }

        [Fact]
        public void DomainLinesAreMatchedAsPlainText()
        {
            // The * is not a wildcard, so that line strips nothing here, while the plain host
            // still does.
            var m = new SiteSettings { P2 = "*.example.net\r\ncdn.example.org" };

            Licensed(() => DomainFilter.BuildFilters(m, new List<string>()));
            Assert.Equal("<img src=\"/x.png\">", DomainFilter.StripDomains("<img src=\"//cdn.example.org/x.png\">"));

            DomainFilter.BuildFilters(m, new List<string>());
        }

        [Fact]
        public void ProtectedBlockInsideAnotherIsRestoredWhole()
        {
            var regs = new List<System.Text.RegularExpressions.Regex> { RegexLibrary.FirstRegex, RegexLibrary.SecondRegex };

            // The paragraph text takes the key. The comment is put back whole, script and all,
            // with no key inside.
            Assert.Equal("<p>abcKdef</p><!-- <script>x()</script> -->",
                TextSegmentTransformer.InsertKeyEvery("<p>abcdef</p><!-- <script>x()</script> -->", regs, "K", 1));
        }

        [Fact]
        public void EverySpanOfTheSameTextIsReplaced()
        {
            var html = "<p>Hello</p><p> Hello</p>";

            // The second run has a leading space yet counts as the same text, and both spans are
            // replaced, space included.
            var texts = TextProcessor.Tokenize(ref html, out var map);
            texts.ForEach(t => t.TranText = "Hi");
            TextProcessor.RestorePlaceholders(ref html, texts, map, t => "<span>" + t.TranText + "</span>");

            Assert.Equal("<p>Hi</p><p>Hi</p>", html);
        }

        [Fact]
        public void ScansAndRandomPicksEndOnTrailingOrRepeatedText()
        {
            // Each call ends on input a scan could loop on: a key with no value at the end, a lone
            // trailing \r, and a list whose items are all alike, from which only one distinct item
            // comes back.
            Assert.Equal(new[] { "3" }, ValueExtractor.ExtractValues("name=a;age=3;age", "age", new ExtractOptions()));
            Assert.Equal("a\r\nX", WebResourceHelper.ReplaceLineAt("a\r\nb\r", 3, "X"));
            Assert.Equal(new[] { "a" }, TextHelper.PickRandom(new List<string> { "a", "a", "a" }, 2));
        }

        [Fact]
        public void KeyIsSpreadEvenlyAndNeverMoreThanAsked()
        {
            // 100 chars and 4 keys: one every 100 / 5 = 20 chars, at 20, 40, 60, 80, each shifted
            // by the keys before it, so 20, 41, 62, 83 in the joined text.
            var texts = new List<string> { new string('a', 50), new string('b', 50) };

            var joined = string.Join("", TextSegmentTransformer.SpreadKeyAcrossTexts(texts, "K", 4));

            Assert.Equal(new[] { 20, 41, 62, 83 }, Enumerable.Range(0, joined.Length).Where(i => joined[i] == 'K'));
            // A three-char text still gets only the two keys asked for.
            Assert.Equal(2, string.Join("", TextSegmentTransformer.SpreadKeyAcrossTexts(new List<string> { "abc" }, "K", 2)).Count(c => c == 'K'));
        }

        [Fact]
        public void PatternTextIsEscapedAndSplitIntoAlternatives()
        {
            // Chars in the second argument are escaped. With false the bar stays literal; with
            // true the text splits at each bar into grouped alternatives.
            Assert.Equal(@"\.png\|x", TextHelper.BuildPattern(".png|x", ".|", false));
            Assert.Equal(@"(\.png)|(\.jpg)", TextHelper.BuildPattern(".png|.jpg", ".|", true));
        }

        [Fact]
        public void NewlineIsAppendedOnlyWhenLicensedAndAsked()
        {
            // U1 adds \r\n only under a licence; null settings turn it off.
            var m = new SiteSettings { U1 = true };

            LineEndingWriter.Load(m);
            Assert.Equal("x", LineEndingWriter.AppendNewline("x"));

            Licensed(() => LineEndingWriter.Load(m));
            Assert.Equal("x\r\n", LineEndingWriter.AppendNewline("x"));

            LineEndingWriter.Load(null);
            Assert.Equal("x", LineEndingWriter.AppendNewline("x"));
        }

        #endregion

        #region 授权

        [Fact]
        public void NewInstallIsUnlicensedAndKeepsTrialLimits()
        {
            Assert.False(AppGlobals.A19);
            // A fresh install has the licence flag off and A10 not at IntValues.ValueEight;
            // Validate with nothing stored keeps it that way.
            Assert.NotEqual(IntValues.ValueEight, AppGlobals.A10);

            LicenseChecker.Validate();
            Assert.False(AppGlobals.A19);

            // A zero N1 and the default N1 both come out as 50.
            Assert.Equal(50, ThrottleInitializer.ComputeLimit(new SiteSettings { N1 = 0 }));
            Assert.Equal(50, TrialPeriod.EnsureMinimum(new SiteSettings().N1));

            // Unlicensed, the A11 list is not split into pairs and the A12 headers are not loaded.
            SharedState.Config.A11 = "http://127.0.0.1/a|http://127.0.0.1/b";
            Assert.Null(SharedState.KeyValuePairs);
            RequestHeaders.LoadHeaders(new SiteSettings { A12 = "X-Test: 1" });
            Assert.Null(RequestHeaders.Headers);
        }

        [Fact]
        public void MadeUpTokenIsRefused()
        {
            var keys = Enumerable.Range(0, 8).Select(i => new KeyRecord { Id = Guid.NewGuid(), A = "a" + i, B = "b" + i }).ToList();
            var settings = Enumerable.Range(0, 12).Select(i => "setting" + i).ToArray();
            // The token is signed with a key held by no KeyRecord, so Validate must leave A19
            // false and A10 unchanged.
            var token = JwtTokenHelper.GetToken(new TimeSpanRecord { ObjectId = "machine", End = DateTime.Now.AddYears(1).Ticks }, "a made-up key");
            settings[IntValues.ValueEight] = token;
            try
            {
                AppGlobals.A7 = "machine";
                AppGlobals.A8 = settings;
                AppGlobals.A9 = keys;
                AppGlobals.A11 = DateTime.Now.Ticks;

                LicenseChecker.Validate();

                Assert.False(AppGlobals.A19);
                Assert.NotEqual(IntValues.ValueEight, AppGlobals.A10);
            }
            finally
            {
                // These globals are static; clearing them keeps this data out of other tests.
                AppGlobals.A7 = null;
                AppGlobals.A8 = null;
                AppGlobals.A9 = null;
                AppGlobals.A11 = 0;
            }
        }

        #endregion
    }
}
