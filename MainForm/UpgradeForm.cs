using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 软件升级：向升级服务器（程序设置 ServerUrl 下的 api/upgrade，GET，返回文字为最新版本号，如 1.2.0.0）
    /// 询问最新版本，告诉用户是否有新版本。force 为真时（由下载界面打开）说明当前版本须升级。
    /// </summary>
    internal class UpgradeForm : BaseForm
    {
        /// <summary> 升级服务器的路径（接在 ServerUrl 之后） </summary>
        internal const string Path = "api/upgrade";

        private readonly Label lblTip;
        private readonly Label lblCur;
        private readonly Label lblNew;
        private readonly Label lblMsg;
        private readonly Button btnCheck;
        private readonly LinkLabel lnkHome;

        public UpgradeForm(bool force)
        {
            lblTip = new Label { AutoSize = true, Location = new Point(20, 20), ForeColor = Color.FromArgb(245, 108, 108), Visible = force, Text = "当前版本需要升级到最新版本后才能继续使用。" };
            lblCur = new Label { AutoSize = true, Location = new Point(20, 50), Text = "当前版本：" + AppGlobals.AppVersion };
            lblNew = new Label { AutoSize = true, Location = new Point(20, 80), Text = "最新版本：" };
            lblMsg = new Label { AutoSize = false, Location = new Point(20, 110), Size = new Size(380, 40) };
            btnCheck = new Button { Text = "检查更新", Location = new Point(20, 160), Size = new Size(120, 30) };
            lnkHome = new LinkLabel { AutoSize = true, Location = new Point(160, 167), Text = "打开官网下载" };

            // With no auto scaling, the pixel font and fixed positions below lay out the form at
            // exact pixel sizes.
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(420, 210);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Ugd";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "软件升级";
            Controls.AddRange(new Control[] { lblTip, lblCur, lblNew, lblMsg, btnCheck, lnkHome });

            btnCheck.Click += (s, e) => { Run(); };
            lnkHome.LinkClicked += (s, e) => { ShellTools.Ps(Qk.Tn.WithVersion()); };
            // Checking starts as soon as the form appears, and the button repeats it.
            Shown += (s, e) => { Run(); };
        }

        private async void Run()
        {
            // The button stays disabled while a check runs, so clicks cannot start a second one.
            btnCheck.Enabled = false;
            lblMsg.ForeColor = Color.Gray;
            lblMsg.Text = "正在检查...";
            string newest = null;
            // Check runs off the UI thread. newest is written through the closure before the await
            // resumes.
            var r = await Task.Run(() => Check(Qk.Tn, AppGlobals.AppVersion, out newest));
            // The form may have closed during the request, and then its controls are not touched.
            if (IsDisposed) return;
            btnCheck.Enabled = true;
            // newest holds the raw reply even when it is not a version, and null when the request
            // failed.
            lblNew.Text = "最新版本：" + newest;
            if (r == null)
            {
                lblMsg.ForeColor = Color.FromArgb(245, 108, 108);
                lblMsg.Text = "无法连接升级服务器，请稍后再试。";
            }
            else if (r == true)
            {
                lblMsg.ForeColor = Color.FromArgb(103, 194, 58);
                lblMsg.Text = "发现新版本 " + newest + "，请到官网下载。";
            }
            else
            {
                lblMsg.ForeColor = Color.Gray;
                lblMsg.Text = "当前已是最新版本。";
            }
        }

        /// <summary>
        /// 询问 baseUrl 下的升级地址：有比 current 新的版本为 true，已是最新为 false，
        /// 服务器不可达或回答不是版本号为 null。
        /// </summary>
        internal static bool? Check(string baseUrl, string current, out string newest)
        {
            newest = null;
            // A blank base address gives null without sending a request.
            if (baseUrl.IsWhiteSpace()) return null;
            try
            {
                // Trailing slashes are trimmed, so a base of "a/" or "a" both end in
                // "a/api/upgrade".
                var req = (HttpWebRequest)WebRequest.Create((baseUrl.TrimEnd('/') + "/" + Path).WithVersion());
                // Timeout covers getting the response and ReadWriteTimeout each read. Both are 10
                // seconds.
                req.Timeout = 10000;
                req.ReadWriteTimeout = 10000;
                using (var res = (HttpWebResponse)req.GetResponse())
                using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    newest = sr.ReadToEnd().Trim();
                }
            }
            catch (Exception)
            {
                // GetResponse also throws on error status codes, so a 404 ends here as null too.
                return null;
            }
            // Version.TryParse needs at least two parts, so a reply of "2" gives null.
            if (!Version.TryParse(newest, out var n)) return null;
            // An unreadable current version is treated as outdated.
            if (!Version.TryParse(current, out var c)) return true;
            return n > c;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }
    }
}
