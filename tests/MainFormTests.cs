using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 主窗体：按程序启动时的方式创建主窗体，切换下载模式，第二个主窗体恢复该模式；
    /// 任务运行时不能切换；每个模式菜单打开它的页面。
    /// </summary>
    public class MainFormTests : IDisposable
    {
        // 数据目录放到临时目录（保存的模式文件 Setting/Mode.dat 写在这里）
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "MainFormTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        // 启动（Program.Start 与它在后台开始的任务）和主窗体改动的全局状态：测试前记下，测试后放回
        private static readonly Type[] Globals = { typeof(AppGlobals), typeof(AppSettings), typeof(SharedState), typeof(IdSlotAllocator), typeof(CompletionHandler), typeof(ClientSettings) };
        /// <summary>
        /// Each static field of Globals is paired with its value before the test, for Dispose to
        /// restore.
        /// </summary>
        private readonly List<KeyValuePair<FieldInfo, object>> _saved;

        public MainFormTests()
        {
            // Const and readonly fields are skipped because they are not written back on restore.
            _saved = Globals.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
            Directory.CreateDirectory(Dir);
            // These are set after the snapshot, so Dispose restores the values from before the
            // test.
            AppSettings.DataFolder = Dir;
            AppGlobals.BaseFolder = Dir;
        }

        public void Dispose()
        {
            // 启动任务结束后再放回，免得它们之后改动别的测试的状态
            Task.WaitAll(AppGlobals.A12);
            foreach (var p in _saved) p.Key.SetValue(null, p.Value);
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }

        private static Control Page(Form f)
        {
            var panel = f.Controls.Find("panel1", true).Single();
            // Single fails the test if the panel holds anything but exactly one page.
            return panel.Controls.Cast<Control>().Single();
        }

        private static ToolStripMenuItem Menu(Form f, string name)
        {
            // 菜单栏和状态栏（下拉按钮中的各项）
            var items = new[] { "menuStrip1", "statusStrip1" }.SelectMany(n => ((ToolStrip)f.Controls.Find(n, true).Single()).Items.Cast<ToolStripItem>())
                .SelectMany(p => new[] { p }.Concat(p is ToolStripDropDownItem d ? d.DropDownItems.Cast<ToolStripItem>() : Enumerable.Empty<ToolStripItem>()));
            // Names must be unique across both strips and their drop-down items.
            return items.OfType<ToolStripMenuItem>().Single(p => p.Name == name);
        }

        [Fact]
        public void ModeIsSwitchedAndRestoredByTheNextWindow()
        {
            // 主窗体保存模式的文件，先删掉，即新安装
            var file = (string)typeof(MainWindow).GetField("Path", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            File.Delete(file);
            using (var first = Program.Start())
            {
                // 没有保存的模式时显示第一个模式（整站下载）
                Assert.IsType<Smn>(Page(first));

                // Switching the mode writes the mode file that the second window reads.
                Menu(first, "menuPageBatch").PerformClick();
                Assert.IsType<Pbh>(Page(first));

                // 任务运行时不切换（提示后留在原页面）
                BackgroundRunner.Run(() => Menu(first, "menuSiteImage").PerformClick(), DownloadMode.BatchPageDownload);
                Assert.IsType<Pbh>(Page(first));
            }
            // 保存的是 DES 加密后的模式
            Assert.Equal(new SavedDownloadMode { A = (int)DownloadMode.BatchPageDownload }.ToSerialize(), Encryption.DecryptDes(File.ReadAllText(file), Ja.Ru));

            // This window is built directly, not through Program.Start, and still restores the
            // saved mode from the file.
            using (var second = new MainWindow())
            {
                Assert.IsType<Pbh>(Page(second));
            }
        }

        [Fact]
        public void TrayExitDuringAJobAsksOnceAndCloses()
        {
            // 任务运行时从通知栏菜单退出：回答弹出的确认框，第一次“确定”，之后“取消”
            var prompts = 0;
            using (var f = new MainWindow())
            using (var timer = new Timer { Interval = 50 })
            {
                f.Show();
                // The confirmation box runs its own modal loop. This WinForms timer ticks on the
                // UI thread inside that loop, so it can answer the box.
                timer.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(p => p.Modal && p != f);
                    // Any second prompt is cancelled, and the count assertion then fails.
                    if (box != null) box.DialogResult = ++prompts == 1 ? DialogResult.OK : DialogResult.Cancel;
                };
                timer.Start();
                var exit = (ToolStripMenuItem)typeof(MainWindow).GetField("rmExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                BackgroundRunner.Run(() => exit.PerformClick(), DownloadMode.BatchPageDownload);
                // 只问一次，窗口关闭
                Assert.Equal(1, prompts);
                // Closing through the tray exit disposes the window before the using block does.
                Assert.True(f.IsDisposed);
            }
        }

        [Fact]
        public void EveryModeMenuOpensItsPanel()
        {
            using (var f = new MainWindow())
            {
                var pages = new (string, Type)[]
                {
                    ("menuSiteAll", typeof(Smn)), ("menuPageBatch", typeof(Pbh)), ("menuSiteImage", typeof(SiteImageDownloadForm)),
                    ("diGenerateLink", typeof(UrlEntryPanel)), ("diDealLink", typeof(Sdl)), ("diIncludeLink", typeof(IndexedUrlExportPanel)),
                    ("diExtractLink", typeof(FileLinkExtractPanel)), ("diExtractJson", typeof(JsonFieldExtractPanel)),
                    ("diDownFile", typeof(UrlImportPanel)), ("diIntegrity", typeof(IntegrityCodePanel)), ("diGeneLink", typeof(DownloadLinkGeneratorPanel)),
                };
                foreach (var (name, type) in pages)
                {
                    Menu(f, name).PerformClick();
                    Assert.IsType(type, Page(f));
                }
            }
        }
    }
}
