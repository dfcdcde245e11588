using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Models;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// 主窗体（issue 6）：按程序启动时的方式创建主窗体，切换下载模式，第二个主窗体恢复该模式。
    /// </summary>
    public class MainFormTests
    {
        private static readonly string Dir;

        static MainFormTests()
        {
            // 数据目录放到临时目录，保存的模式文件（Setting/Mode.dat）写在这里
            Dir = Path.Combine(Path.GetTempPath(), "MainFormTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Dir);
            E.D5 = Dir;
            AppGlobals.BaseFolder = Dir;
        }

        private static Control Page(Form f)
        {
            var panel = f.Controls.Find("panel1", true).Single();
            return panel.Controls.Cast<Control>().Single();
        }

        private static ToolStripMenuItem Menu(Form f, string name)
        {
            // 菜单栏和状态栏（下拉按钮中的各项）
            var items = new[] { "menuStrip1", "statusStrip1" }.SelectMany(n => ((ToolStrip)f.Controls.Find(n, true).Single()).Items.Cast<ToolStripItem>())
                .SelectMany(p => new[] { p }.Concat(p is ToolStripDropDownItem d ? d.DropDownItems.Cast<ToolStripItem>() : Enumerable.Empty<ToolStripItem>()));
            return items.OfType<ToolStripMenuItem>().Single(p => p.Name == name);
        }

        [Fact]
        public void ModeIsSwitchedAndRestoredByTheNextWindow()
        {
            // 主窗体保存模式的文件（与 Mfm 相同的路径），先删掉，即新安装
            File.Delete(E.D6 + Sn.Dr + Ja.To);
            using (var first = Program.Start())
            {
                // 没有保存的模式时显示第一个模式（整站下载）
                Assert.IsType<Smn>(Page(first));

                Menu(first, "menuPageBatch").PerformClick();
                Assert.IsType<Pbh>(Page(first));
            }

            using (var second = new Mfm())
            {
                Assert.IsType<Pbh>(Page(second));

                // 一次只放一个页面
                Menu(second, "menuSiteImage").PerformClick();
                Assert.IsType<SiteImageDownloadForm>(Page(second));
            }

            using (var third = new Mfm())
            {
                Assert.IsType<SiteImageDownloadForm>(Page(third));
            }
        }

        [Fact]
        public void EveryModeMenuOpensItsPanel()
        {
            using (var f = new Mfm())
            {
                var pages = new (string, Type)[]
                {
                    ("menuSiteAll", typeof(Smn)), ("menuPageBatch", typeof(Pbh)), ("menuSiteImage", typeof(SiteImageDownloadForm)),
                    ("diGenerateLink", typeof(UrlEntryPanel)), ("diDealLink", typeof(Sdl)), ("diIncludeLink", typeof(Bqi)),
                    ("diExtractLink", typeof(Eul)), ("diExtractJson", typeof(Jve)),
                    ("diDownFile", typeof(UrlImportPanel)), ("diIntegrity", typeof(Ity)), ("diGeneLink", typeof(Gul)),
                };
                foreach (var (name, type) in pages)
                {
                    Menu(f, name).PerformClick();
                    Assert.IsType(type, Page(f));
                }
            }
        }

        [Fact]
        public void EveryFormMenuMakesItsForm()
        {
            using (var f = new Mfm())
            {
                // 弹出窗口的菜单（清理缓存、配置选项、注册、会员中心、关于、升级）各自创建窗口
                var forms = MfForm.Load(f).Fms;
                Assert.Equal(6, forms.Count);
                foreach (var item in forms)
                {
                    using (var form = item.Form())
                    {
                        Assert.NotNull(form);
                    }
                }
            }
        }
    }
}
