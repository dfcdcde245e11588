using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 提取文件链接、提取文件 JSON 字段值：在测试写到临时目录的文件上运行。
    /// </summary>
    public class ExtractTests : IDisposable
    {
        /// <summary>
        /// DataFolder is static and changed for each test; its old value is restored in Dispose.
        /// </summary>
        private readonly string d5 = AppSettings.DataFolder;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ExtractTests_" + Guid.NewGuid().ToString("N"));

        public ExtractTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "files", "sub"));
            AppSettings.DataFolder = Path.Combine(dir, "data") + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            AppSettings.DataFolder = d5;
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        [Fact]
        public void FileLinkSearchReadsTheTickedKindsAndAnUnlicensedInstallCollectsNoLink()
        {
            var files = Path.Combine(dir, "files");
            File.WriteAllText(Path.Combine(files, "a.css"), ".a { background: url(\"http://127.0.0.1/f/a.zip\"); }");
            File.WriteAllText(Path.Combine(files, "sub", "b.js"), "var u = \"http://127.0.0.1/f/b.zip\";");
            File.WriteAllText(Path.Combine(files, "sub", "README"), "see \"http://127.0.0.1/f/c.zip\" here");
            File.WriteAllText(Path.Combine(files, "sub", "c.txt"), "\"http://127.0.0.1/f/d.zip\"");

            using (var f = new Form())
            {
                var uc = new UserControl();
                var m = new WordSearchModel
                {
                    TbxDir = new TextBox(), BtnFolder = new Button(), CbxHtml = new CheckBox(), CbxCss = new CheckBox(), CbxJs = new CheckBox(),
                    CbxNo = new CheckBox(), CbxPh = new CheckBox(), TbxWord = new TextBox(), BtnSearch = new Button(), TbxMsg = new TextBox()
                };
                uc.Controls.AddRange(new Control[] { m.TbxDir, m.BtnFolder, m.CbxHtml, m.CbxCss, m.CbxJs, m.CbxNo, m.CbxPh, m.TbxWord, m.BtnSearch, m.TbxMsg });
                f.Controls.Add(uc);
                WordSearch.Search(uc, m);
                // The search runs in the background: the button stays disabled until it ends.
                f.Show();
                var messages = new List<string>();
                // Every change is recorded, since the found-files message is overwritten by the
                // final one.
                m.TbxMsg.TextChanged += (s, e) => messages.Add(m.TbxMsg.Text);

                m.TbxDir.Text = files;
                m.CbxCss.Checked = m.CbxJs.Checked = m.CbxNo.Checked = true;
                m.TbxWord.Text = "zip|pdf";
                m.BtnSearch.PerformClick();
                Assert.False(m.BtnSearch.Enabled);
                var sw = Stopwatch.StartNew();
                // Messages are pumped so the search's updates reach the form; after 30 seconds the
                // wait gives up rather than hang.
                while (!m.BtnSearch.Enabled && sw.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                // css、js 与无扩展名的文件（.txt 不在其中）都读了
                Assert.Contains(string.Format(ToolTexts.FilesFoundText, 3), messages);
                // 取词（TermExtractor.A）要授权：未授权时不收集链接，结果目录里没有编号文件
                var result = AppSettings.DataFolder + ToolTexts.WebsiteFolder + MiscTexts.SearchLinksFolder;
                Assert.Equal(string.Format(ToolTexts.LinksFoundText, 0, result), m.TbxMsg.Text);
                Assert.Empty(Directory.GetFiles(result));
            }

            // 授权检查之后的取词（ExtractTerms 通过检查后这样调用，模型同 WordSearch）：每个含关键字的链接一条，无关键字的行没有
            var text = "<a href=\"http://127.0.0.1/f/a.zip\">A</a> and <a href='/docs/b.pdf'>B</a>\n"
                + ".x { background: url(\"files/c.zip\"); } var u = \"http://127.0.0.1/d.rar\";\nnothing here";
            // One entry per link holding zip or pdf, in order; the rar link and the line without a
            // link add nothing.
            Assert.Equal(new[] { "http://127.0.0.1/f/a.zip", "/docs/b.pdf", "files/c.zip" },
                TermExtractor.ExtractTermsFromLines(text, new LinkTermRule { CheckBoundary = false, List = "zip|pdf".Split('|').ToList() }, default(ElementKind)));
        }

        [Fact]
        public void EveryValueOfTheNamedJsonFieldIsWrittenToATextFile()
        {
            var files = Path.Combine(dir, "files");
            File.WriteAllText(Path.Combine(files, "a.json"), "{\"items\":[{\"url\":\"http://127.0.0.1/a.pdf\"},{\"url\":\"http://127.0.0.1/b.pdf\",\"n\":1}],\"meta\":{\"url\":\"http://127.0.0.1/m\"}}");
            File.WriteAllText(Path.Combine(files, "sub", "b.json"), "[{\"url\":\"http://127.0.0.1/c.zip\"},{\"name\":\"none\"}]");
            File.WriteAllText(Path.Combine(files, "sub", "bad.json"), "not json {");
            var messages = new List<string>();

            // Sub takes in the subfolder. Every url value is collected at any depth, in file
            // order; the object with only a name adds nothing.
            var result = JsonFieldExtractPanel.Extract(new JsonFieldExtractPanel.JsonExtractArgs { Dir = files, Fields = new List<string> { "url" }, Sub = true }, messages.Add);

            Assert.Equal(AppSettings.DataFolder + ToolTexts.WebsiteFolder + "JsonValues", result);
            Assert.Equal(new[] { "http://127.0.0.1/a.pdf", "http://127.0.0.1/b.pdf", "http://127.0.0.1/m", "http://127.0.0.1/c.zip" },
                File.ReadAllLines(string.Format(ToolTexts.ResultFileFormat, result, 1)));
            // The unreadable file still counts among the three files but yields no value.
            Assert.Equal(string.Format("共 3 个 JSON 文件，提取到 4 个值，已保存到：{0}", result), messages.Last());
        }
    }
}
