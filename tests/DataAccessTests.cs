using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlAgilityPack;
using LiteDB;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// The LiteDB stores of Tool.DataAccess, each in a fresh data folder (AppSettings.DataFolder) under the temp
    /// folder. The stores read AppSettings.DataFolder and SharedState.TempSaveDir on every call, so the tests of this
    /// class run one at a time.
    /// </summary>
    public class DataAccessTests : IDisposable
    {
        private readonly string _root;
        private readonly string _d5;
        private readonly string _temp;

        public DataAccessTests()
        {
            // The old values are kept so Dispose can put the statics back.
            _d5 = AppSettings.DataFolder;
            _temp = SharedState.TempSaveDir;
            // A folder per test keeps each test's LiteDB files apart. The trailing separator
            // matters because store paths are built by appending to DataFolder.
            _root = Path.Combine(Path.GetTempPath(), "da_" + Guid.NewGuid().ToString("N"));
            AppSettings.DataFolder = _root + Path.DirectorySeparatorChar;
            SharedState.TempSaveDir = "Cache/test";
        }

        public void Dispose()
        {
            AppSettings.DataFolder = _d5;
            SharedState.TempSaveDir = _temp;
            try
            {
                // An IOException here only leaves files behind in the temp folder.
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
            }
        }

        [Fact]
        public void LinksAreWrittenToTheUrlStoreAndReadBack()
        {
            // The page's attribute is kept in memory only: OneTimeSetup tells LiteDB to leave it out.
            OneTimeSetup.Run();
            var doc = new HtmlDocument();
            doc.LoadHtml("<link rel=\"stylesheet\" href=\"a.css\">");
            var atr = doc.DocumentNode.SelectSingleNode("//link").Attributes["href"];
            var page = Guid.NewGuid();
            var links = new List<D8>
            {
                new D8 { LinkGuid = Guid.NewGuid(), PageGuid = page, PageUrl = "http://127.0.0.1/", LinkHref = "a.css", LinkUrl = "http://127.0.0.1/a.css", HtmlAttribute = atr, LinkType = 1 },
                new D8 { LinkGuid = Guid.NewGuid(), PageGuid = page, PageUrl = "http://127.0.0.1/", LinkHref = "b.css", LinkUrl = "http://127.0.0.1/b.css", LinkType = 3 },
            };

            var da = new UrlDataAccess();
            da.InsertBulk(links);

            var stored = da.GetList<D8>().OrderBy(p => p.LinkHref).ToList();
            Assert.Equal(2, stored.Count);
            // LiteDB gives the two rows the int ids 1 and 2.
            Assert.Equal(new[] { 1, 2 }, stored.Select(p => p._id).OrderBy(p => p));
            Assert.Equal("http://127.0.0.1/a.css", stored[0].LinkUrl);
            Assert.Equal(page, stored[0].PageGuid);
            Assert.Null(stored[0].HtmlAttribute);
            // The store's file sits under TempSaveDir inside the data folder.
            Assert.True(File.Exists(_root + "/Cache/test/Du.db"));

            // Upserts updates the stored row and inserts the new one.
            stored[0].IsDownload = true;
            stored.Add(new D8 { LinkGuid = Guid.NewGuid(), PageGuid = page, LinkHref = "c.css", LinkUrl = "http://127.0.0.1/c.css" });
            da.Upserts(stored);

            var again = da.GetList<D8>();
            Assert.Equal(3, again.Count);
            Assert.True(again.Single(p => p.LinkHref == "a.css").IsDownload);
            // The new row takes the next id, 3.
            Assert.Equal(3, again.Single(p => p.LinkHref == "c.css")._id);
        }

        [Fact]
        public void LicenceRowIsWrittenWithThePasswordTheProgramSets()
        {
            var file = Path.Combine(_root, "lic.db");
            Directory.CreateDirectory(_root);

            // Two writes to one file give two rows, each with its own non-empty Guid.
            new PrsDa().Prs("value", file, "pw-from-server", "t");
            new PrsDa().Prs("second", file, "pw-from-server", "t");

            using (var db = new LiteDatabase(new ConnectionString { Filename = file, Password = "pw-from-server" }))
            {
                var rows = db.GetCollection<Prs>("t").FindAll().ToList();
                Assert.Equal(new[] { "second", "value" }, rows.Select(p => p.S).OrderBy(p => p));
                Assert.DoesNotContain(rows, p => p.Id == Guid.Empty);
            }

            // Without the password the file does not open.
            Assert.ThrowsAny<Exception>(() =>
            {
                using (var db = new LiteDatabase(new ConnectionString { Filename = file }))
                {
                    db.GetCollection<Prs>("t").FindAll().ToList();
                }
            });
        }

        [Fact]
        public void BatchResultsAreReadOnceAndTheFileIsDeleted()
        {
            var da = new BatchResultStore<Res>();
            // A store with no file reads as an empty list, not an error.
            Assert.Empty(da.GetListAndDelete());

            Assert.True(da.Add(new Res { SiteUrls = new List<string> { "http://127.0.0.1/" }, Dir = "site", IsSuccess = true, CreateDate = DateTime.Now }));
            var failed = new Res { SiteUrls = new List<string> { "http://127.0.0.1:81/" }, Reason = "404" };
            Assert.True(da.Add(failed));

            // A write the store refuses (the record's id is taken) is false, and its error is logged.
            Logger.Exceptions.Clear();
            Assert.False(da.Add(failed));
            Assert.Single(Logger.Exceptions.OfType<LiteException>());

            var list = da.GetListAndDelete();
            Assert.Equal(2, list.Count);
            Assert.Equal("site", list.Single(p => p.IsSuccess).Dir);
            // Reading deletes the file, so a second read is empty again.
            Assert.False(File.Exists(_root + "/Cache/Res.db"));
            Assert.Empty(da.GetListAndDelete());
        }

        [Fact]
        public void SavedFilesAreFoundByTypeAndFailedAddressesDeletedById()
        {
            var da = new MainDataAccessor();
            da.InsertBulk(new List<TempFileInfo>
            {
                new TempFileInfo { Url = "http://127.0.0.1/a.css", TempPathName = "/t/", TempFileName = "1", TypeEnum = (int)ResourceType.B, CreateDate = DateTime.Now.AddMinutes(-1) },
                new TempFileInfo { Url = "http://127.0.0.1/b.css", TempPathName = "/t/", TempFileName = "2", TypeEnum = (int)ResourceType.B, CreateDate = DateTime.Now },
                new TempFileInfo { Url = "http://127.0.0.1/c.js", TempPathName = "/t/", TempFileName = "3", TypeEnum = (int)ResourceType.C, CreateDate = DateTime.Now },
            });

            // Newest first, and only the type asked for.
            var css = da.GetListByTypeEnum(ResourceType.B);
            Assert.Equal(new[] { "http://127.0.0.1/b.css", "http://127.0.0.1/a.css" }, css.Select(p => p.Url));

            da.InsertBulk(new List<DownloadError>
            {
                new DownloadError { Url = "http://127.0.0.1/x", HttpStatusCode = 404 },
                new DownloadError { Url = "http://127.0.0.1/y", HttpStatusCode = 500 },
            });
            var errors = da.GetList<DownloadError>();
            var first = errors.Single(p => p.HttpStatusCode == 404);

            // Ids no longer stored are skipped; the stored one is deleted.
            Assert.True(da.Delete<DownloadError>(new List<int> { first._id, 99 }));
            Assert.Equal(new[] { "http://127.0.0.1/y" }, da.GetList<DownloadError>().Select(p => p.Url));
            // Deleting errors leaves the saved-file rows of the same store untouched.
            Assert.Equal(3, da.GetList<TempFileInfo>().Count);
        }

        [Fact]
        public void SettingsAreKeptAsOneRecord()
        {
            var da = new SettingsStore<SiteSettings>();
            // With nothing stored, Get returns default settings, whose MaxFileCount is 500.
            Assert.Equal(500, da.Get().MaxFileCount);

            Assert.True(da.Upone(new SiteSettings { MaxDepthLevel = 7, E1 = "a|b" }));
            // The second save replaces the first instead of adding a row; SiteSettings(true)
            // brings N2 27 and MaxFileCount 0.
            Assert.True(da.Upone(new SiteSettings(true) { E1 = "c|d" }));

            Assert.Single(da.GetList());
            var m = da.Get();
            Assert.Equal(27, m.N2);
            Assert.Equal(0, m.MaxFileCount);
            Assert.Equal("c|d", m.E1);
        }

        [Fact]
        public void RegistrationStoreGivesTheLatestCode()
        {
            // The store's file is fixed on its first use in the process, which another test may
            // have made: make sure its folder exists wherever it is.
            var file = (string)typeof(KaMiDa).GetField("ConnString", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            var da = new KaMiDa();

            // Rows accumulate; GetKaMi returns the last one added.
            Assert.True(da.AddKaMi("k1", "s1"));
            Assert.True(da.AddKaMi("k2", "s2"));

            var kaMi = da.GetKaMi();
            Assert.Equal("k2", kaMi.K);
            Assert.Equal("s2", kaMi.S);
        }
    }
}
