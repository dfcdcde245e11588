using System;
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
    /// 清理缓存：ClearCacheForm 只删除勾选的文件夹。
    /// </summary>
    public class SettingsJobTests
    {
        [Fact]
        public void CleanDeletesTheTickedFoldersAndLeavesTheRest()
        {
            var d5 = AppSettings.DataFolder;
            // Paths below are built by plain concatenation, so the temporary folder must end with
            // a separator. The old value is kept in d5 and put back in finally.
            AppSettings.DataFolder = Path.Combine(Path.GetTempPath(), "SettingsJobTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                // Each ticked or unticked checkbox has its own top-level folder. "Other" matches
                // no checkbox, so it must survive any choice.
                var files = new[] { "Logs/1.log", "Cache/a/1.txt", "Cache/b/2.txt", "Setting/Setting.db", "Website/site_a/index.html", "Website/site_b/index.html", "Other/keep.txt" };
                foreach (var f in files)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(AppSettings.DataFolder + f));
                    File.WriteAllText(AppSettings.DataFolder + f, f);
                }

                using (var crd = new ClearCacheForm())
                {
                    crd.Show();
                    // 勾选缓存和网站，不勾日志和设置，点“清除选择项”，等后台清理结束（按钮重新可用）
                    Check(crd, "cbLogs", false);
                    Check(crd, "cbTemp", true);
                    Check(crd, "cbSetting", false);
                    Check(crd, "cbWebSite", true);
                    var btn = (Button)crd.Controls.Find("BtnClear", true).Single();
                    btn.PerformClick();
                    // Clearing runs in the background. The button is disabled at once and enabled
                    // again only when clearing ends.
                    Assert.False(btn.Enabled);
                    var sw = Stopwatch.StartNew();
                    // Application.DoEvents lets the UI thread run the completion step that
                    // re-enables the button. The 30-second cap turns a stuck clean into a failed
                    // assertion instead of a hung test.
                    while (!btn.Enabled && sw.Elapsed < TimeSpan.FromSeconds(30))
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.True(btn.Enabled);
                    Assert.Equal(FormTexts.AllCleanedText, crd.Controls.Find("lbMsg", true).Single().Text);
                }

                Assert.False(Directory.Exists(AppSettings.DataFolder + "Cache"));
                Assert.False(Directory.Exists(AppSettings.DataFolder + "Website"));
                Assert.True(File.Exists(AppSettings.DataFolder + "Logs/1.log"));
                Assert.True(File.Exists(AppSettings.DataFolder + "Setting/Setting.db"));
                Assert.True(File.Exists(AppSettings.DataFolder + "Other/keep.txt"));
            }
            finally
            {
                // The temporary tree is removed before DataFolder is restored, while its path is
                // still at hand.
                Directory.Delete(AppSettings.DataFolder, true);
                AppSettings.DataFolder = d5;
            }
        }

        [Fact]
        public void ChoiceSavedOnAPageIsShownAgainAndSavedBackUnchanged()
        {
            // 插入代码页（CanonicalTagPanel）的“页面”选项：载入保存的值（整数），再保存时不变
            using (var page = new CanonicalTagPanel())
            {
                var m = new SiteSettings { E41 = (int)IndexPageMode.AllPages };
                page.InitData(page, m, true);
                // The field is overwritten first, so the assertion can only pass if SetValue
                // writes the loaded choice back.
                m.E41 = -1;
                Assert.True(page.SetValue(page, m).Ok);
                Assert.Equal((int)IndexPageMode.AllPages, m.E41);
            }
        }

        private static void Check(Form form, string name, bool value)
        {
            ((CheckBox)form.Controls.Find(name, true).Single()).Checked = value;
        }
    }
}
