using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Tool.Common;
using Tool.Handler;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 工具：下载链接生成器、生成资源验证代码；配置选项保存后下载读到；
    /// 软件升级的检查。HTTP 由测试在 127.0.0.1 上开的 HttpListener 回答。
    /// </summary>
    public class ToolsTests
    {
        /// <summary> 在空闲端口上回答 count 次请求：每次由 answer 给出内容，返回基地址（以 / 结尾） </summary>
        private static string Serve(int count, Func<HttpListenerRequest, byte[]> answer, string contentType = "text/plain")
        {
            // Port 0 makes the OS pick a free port. The listener is stopped at once so that
            // HttpListener can take that port.
            var tl = new TcpListener(IPAddress.Loopback, 0);
            tl.Start();
            var port = ((IPEndPoint)tl.LocalEndpoint).Port;
            tl.Stop();
            // HttpListener prefixes must end with "/".
            var prefix = "http://127.0.0.1:" + port + "/";
            var hl = new HttpListener();
            hl.Prefixes.Add(prefix);
            hl.Start();
            // Exactly count requests are answered, then the listener closes. A caller making more
            // requests than count gets no answer.
            Task.Run(() =>
            {
                for (var i = 0; i < count; i++)
                {
                    var ctx = hl.GetContext();
                    var body = answer(ctx.Request);
                    ctx.Response.ContentType = contentType;
                    // The length is set before any body bytes are written.
                    ctx.Response.ContentLength64 = body.Length;
                    // 不保持连接：Mono 的 HttpListener 在关闭时会向保持着的连接再写一个空回答，客户端把它读进内容
                    ctx.Response.KeepAlive = false;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                hl.Close();
            });
            return prefix;
        }

        [Fact]
        public void LinkGeneratorExpandsNumberRangeAndLetterList()
        {
            using (var gul = new DownloadLinkGeneratorPanel())
            {
                var grx = gul.Grx;
                // 与规则窗口的“添加”按钮相同：编辑器保存时由 PatternGrid.AddRow 加入规则列表
                using (var f = new CharRepeatRuleForm(new RuleEditArgs { Type = RuleRowType.Match, Grouped = true, Action = m => PatternGrid.AddRow(grx, m) }))
                {
                    f.rbnCr2.Checked = true; // 数字字符
                    // A range of 1 to 1 means exactly one digit, giving 10 values from 0 to 9.
                    f.rbnLong6A.Text = "1";  // 次数范围 1 到 1
                    f.rbnLong6B.Text = "1";
                    CharRepeatRuleSetup.Save(f);
                }
                using (var s = new TextRuleForm(new RuleEditArgs { Type = RuleRowType.Match, Grouped = true, Action = m => PatternGrid.AddRow(grx, m) }))
                {
                    s.tbxRegexs.Text = "a" + Environment.NewLine + "b";
                    TextRuleSetup.Save(s);
                }
                Assert.Equal(2, grx.Rows.Count);
                // Rules are joined in the order they were added, one capture group each.
                Assert.Equal("([0-9]{1,1})((?:a|b))", grx.tbxRegex.Text);
                // 每行的“编辑”“删除”链接有文字（Mono 不把列的 UseColumnTextForLinkValue 带给新行）
                Assert.All(grx.dgvData.Rows.Cast<System.Windows.Forms.DataGridViewRow>(), r => Assert.Equal(new object[] { "编辑", "删除" }, new[] { r.Cells[ToolTexts.EditColumnName].FormattedValue, r.Cells[ToolTexts.DeleteColumnName].FormattedValue }));

                gul.tbxUrl.Text = "http://127.0.0.1/p(*)_(*).html";
                var list = DownloadLinkGeneratorPanel.Generate(gul.tbxUrl.Text, PatternGrid.GetList(grx), out var msg);
                Assert.Null(msg);
                // 10 digits × 2 letters = 20 links. The first placeholder varies slowest, so p0_a,
                // p0_b, p1_a and so on.
                var expected = Enumerable.Range(0, 10).SelectMany(n => new[] { "a", "b" }.Select(c => "http://127.0.0.1/p" + n + "_" + c + ".html")).ToList();
                Assert.Equal(expected, list);

                // 常用正则（CommonRegexForm/CommonRegexSetup）没有上限，不能生成链接
                using (var u = new CommonRegexForm(new RuleEditArgs { Type = RuleRowType.Match, Grouped = true, Action = m => PatternGrid.AddRow(grx, m) }))
                {
                    u.rbnQq.Checked = true;
                    CommonRegexSetup.Save(u);
                }
                // Three placeholders take three rules, and the third one has no upper bound.
                // Generate returns null and explains why in msg.
                Assert.Null(DownloadLinkGeneratorPanel.Generate("http://127.0.0.1/p(*)_(*)_(*).html", PatternGrid.GetList(grx), out msg));
                Assert.False(string.IsNullOrEmpty(msg));
            }
        }

        [Fact]
        public void RuleRowIsDeletedWhenNoRowIsSelected()
        {
            using (var gul = new DownloadLinkGeneratorPanel())
            {
                var grx = gul.Grx;
                foreach (var code in new[] { "(a)", "(b)" }) PatternGrid.AddRow(grx, new RuleRow { Guid = Guid.NewGuid(), Type = RuleRowType.Match, Code = code });
                // 没有选中的行时点第一行的“删除”
                grx.dgvData.ClearSelection();
                // The protected handler is called by reflection to simulate clicking the "delete"
                // link in row 0. With no selection, the row to delete must come from the event's
                // row index.
                typeof(System.Windows.Forms.DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grx.dgvData, new object[] { new System.Windows.Forms.DataGridViewCellEventArgs(grx.dgvData.Columns[ToolTexts.DeleteColumnName].Index, 0) });
                Assert.Equal("(b)", grx.tbxRegex.Text);
                Assert.Equal(1, grx.dgvData.Rows.Count);
            }
        }

        [Fact]
        public void IntegrityOfAServedFileMatchesItsHash()
        {
            var data = Encoding.UTF8.GetBytes("console.log('integrity');\n");
            var url = Serve(1, r => data, "application/javascript") + "lib/a.js";
            var tag = IntegrityCodePanel.Generate(url, "sha384", out var msg);
            string expected;
            // An integrity value is the algorithm name, a dash, then the Base64 of the hash of the
            // raw bytes.
            using (var h = SHA384.Create()) expected = "sha384-" + Convert.ToBase64String(h.ComputeHash(data));
            Assert.Null(msg);
            Assert.Equal("<script src=\"" + url + "\" integrity=\"" + expected + "\" crossorigin=\"anonymous\"></script>", tag);

            // 空地址与取不到的地址都报告原因
            Assert.Null(IntegrityCodePanel.Generate("", "sha384", out msg));
            Assert.False(string.IsNullOrEmpty(msg));
            // The port is bound and then released, so nothing listens on it and the connection is
            // refused.
            var tl = new TcpListener(IPAddress.Loopback, 0);
            tl.Start();
            var closed = ((IPEndPoint)tl.LocalEndpoint).Port;
            tl.Stop();
            Assert.Null(IntegrityCodePanel.Generate("http://127.0.0.1:" + closed + "/a.css", "sha256", out msg));
            Assert.False(string.IsNullOrEmpty(msg));
        }

        [Fact]
        public void SettingSavedThroughItsPageIsWhatTheDownloadReads()
        {
            // SettingsForm 的数据层在第一次用到 SettingsForm 时定下文件（AppSettings.DataFolder + DbFilesAndMinifyRules.SettingDbFile），所以不改 AppSettings.DataFolder：先留下原来的设置文件，最后放回
            var db = AppSettings.DataFolder + DbFilesAndMinifyRules.SettingDbFile;
            // null records that no setting file existed, so finally deletes it instead of
            // restoring bytes.
            var saved = File.Exists(db) ? File.ReadAllBytes(db) : null;
            var config = SharedState.IndentConfig;
            try
            {
                using (var stg = new SettingsForm())
                {
                    stg.Show();
                    // 未授权时，只对授权版开放的设置页不显示
                    Assert.False(AppGlobals.A19);
                    foreach (var hidden in new[] { "Hlk", "Itc", "Sri", "Tdk", "Gf", "ArchiveOptionsPanel" })
                        Assert.Empty(stg.Controls.Find(hidden, true));
                    var page = (StatusCodesPage)stg.Controls.Find("Ssc", true).Single();
                    page.tbxB4.Text = "302 | 999";
                    // 999 is outside 100 to 599. The message names the offending entry.
                    Assert.Equal("状态代码应为 100 到 599 的数字：999", Save(stg));

                    page.tbxB4.Text = "302";
                    Assert.Null(Save(stg));

                    // 设置文件写不进去时（被独占打开）：不重新载入，页面仍是输入的值，本次运行的配置不变
                    using (new FileStream(db, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        // While the file is held with FileShare.None the write fails, yet the page
                        // input is valid, so Save reports no error.
                        page.tbxB4.Text = "301";
                        Assert.Null(Save(stg));
                        Assert.Equal("301", page.tbxB4.Text);
                    }
                }

                // 保存后，本次运行的下一次下载读的就是它（SettingsForm 把读回的配置交给 SharedState）
                Assert.Equal("302", SharedState.IndentConfig.B4);
                // 下次启动时读取保存的配置（IndexLoader），下载开始时状态代码由 StatusChecker.Si 读入
                SharedState.IndentConfig = new SiteSettings();
                // Resetting first means the assertion can only pass if the value is read back from
                // the file.
                IndexLoader.LoadIndex();
                Assert.Equal("302", SharedState.IndentConfig.B4);
                AllowedIdSet.Si(SharedState.IndentConfig);
                Assert.True(AllowedIdSet.IsAllowed(302));
                // Once a list is set, only the listed codes are allowed.
                Assert.False(AllowedIdSet.IsAllowed(200));
            }
            finally
            {
                // Static filter state is cleared so that later tests do not inherit the 302-only
                // list.
                AllowedIdSet.Si(null);
                SharedState.IndentConfig = config;
                if (saved != null) File.WriteAllBytes(db, saved);
                else File.Delete(db);
            }
        }

        /// <summary> 点“保存”：返回提示的错误，保存成功时为 null </summary>
        private static string Save(SettingsForm stg)
        {
            string error = null;
            var pages = (List<IUserControl>)typeof(SettingsForm).GetProperty("Ucs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stg);
            foreach (var p in pages)
            {
                // Each page is validated into a throwaway object to capture the first message.
                // btnOk_Click is still invoked afterwards, just as pressing the button would be.
                var r = p.SetValue(p, new SiteSettings());
                if (!r.Ok)
                {
                    error = r.Msg;
                    break;
                }
            }
            typeof(SettingsForm).GetMethod("btnOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stg, new object[] { null, EventArgs.Empty });
            return error;
        }

        [Fact]
        public void UpgradeCheckTellsNewerFromUpToDate()
        {
            var paths = new List<string>();
            var answers = new Queue<string>(new[] { "9.9.9.9", "1.2.0.0" });
            var url = Serve(2, r =>
            {
                paths.Add(r.Url.AbsolutePath);
                return Encoding.UTF8.GetBytes(answers.Dequeue());
            });

            // Check returns true only when the served version is newer, and it gives the served
            // version in newest either way.
            Assert.True(UpgradeForm.Check(url, "1.2.0.0", out var newest));
            Assert.Equal("9.9.9.9", newest);
            Assert.False(UpgradeForm.Check(url, "1.2.0.0", out newest));
            Assert.Equal("1.2.0.0", newest);
            // Both checks request /api/upgrade under the base address.
            Assert.Equal(new[] { "/api/upgrade", "/api/upgrade" }, paths);
        }
    }
}
