using System;
using System.Drawing;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 会员中心：本机的授权状态、机器码与软件版本；可输入注册码或打开购买页面。
    /// </summary>
    internal class MemberCenterForm : BaseForm
    {
        /// <summary>
        /// Kept as a field so the copy button reads the value that is shown.
        /// </summary>
        private readonly TextBox tbxId;

        public MemberCenterForm()
        {
            var state = Gv.A19 ? "已授权（专业版）" : "未授权（试用版）";
            var y = 20;
            // Row places a label at the current y and then advances y by 32. For example, the
            // first row sits at 20 and the second at 52.
            Label Row(string text)
            {
                var l = new Label { AutoSize = true, Location = new Point(20, y), Text = text };
                Controls.Add(l);
                y += 32;
                return l;
            }
            Row("授权状态：" + state);
            // The expiry row appears only when Gv.A19 is false and Gv.A17 is later than
            // DateTime.MinValue, so an unset date adds no row.
            if (!Gv.A19 && Gv.A17 > DateTime.MinValue) Row("试用到期：" + Gv.A17.ToString("yyyy-MM-dd"));
            Row("软件版本：" + AppGlobals.AppVersion);
            Row("机器码：");
            // y - 35 puts the box beside the last label (at y - 32) and 3 px higher. With four
            // rows, y is 148, the label sits at 116 and the box at 113.
            tbxId = new TextBox { ReadOnly = true, Location = new Point(80, y - 35), Size = new Size(250, 23), Text = Gv.A7 };
            var btnCopy = new Button { Text = "复制", Location = new Point(340, y - 36), Size = new Size(70, 25) };
            // Clipboard.SetText throws on a null or empty string, so an empty box copies nothing.
            btnCopy.Click += (s, e) => { if (!string.IsNullOrEmpty(tbxId.Text)) Clipboard.SetText(tbxId.Text); };
            // Enabled only while Gv.A19 is false.
            var btnReg = new Button { Text = "输入注册码", Location = new Point(20, y + 10), Size = new Size(120, 30), Enabled = !Gv.A19 };
            btnReg.Click += (s, e) => { this.OpenChild(new Rsw()); };
            var btnBuy = new Button { Text = "购买专业版", Location = new Point(150, y + 10), Size = new Size(120, 30) };
            btnBuy.Click += (s, e) => { ShellTools.Ps((Qk.Tn + Ja.Fc).WithVersion()); };
            Controls.AddRange(new Control[] { tbxId, btnCopy, btnReg, btnBuy });

            AutoScaleMode = AutoScaleMode.None;
            // The height follows y so the buttons (y + 10 to y + 40) keep a 20 px margin. With y =
            // 148 the height is 208.
            ClientSize = new Size(430, y + 60);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Ucr";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "会员中心";
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }
    }

    /// <summary>
    /// 关于我们：软件名称与版本、版权提示、官网与数据目录。
    /// </summary>
    internal class AboutForm : BaseForm
    {
        public AboutForm()
        {
            var lblTitle = new Label { AutoSize = true, Location = new Point(20, 20), Text = AppInfo.AppTitle, Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel, 134) };
            var lblCopy = new Label { AutoSize = true, Location = new Point(20, 56), Text = Tw.Eq, ForeColor = Color.Gray };
            var lblHome = new Label { AutoSize = true, Location = new Point(20, 88), Text = "官网：" };
            // A null value shows an empty link instead of failing.
            var lnkHome = new LinkLabel { AutoSize = true, Location = new Point(70, 88), Text = Qk.Tn ?? "" };
            lnkHome.LinkClicked += (s, e) => { ShellTools.Ps(Qk.Tn.WithVersion()); };
            var lblDir = new Label { AutoSize = true, Location = new Point(20, 120), Text = "软件目录：" };
            // A null value shows an empty link instead of failing.
            var lnkDir = new LinkLabel { AutoSize = true, Location = new Point(90, 120), Text = AppSettings.DataFolderTrimmed ?? "" };
            lnkDir.LinkClicked += (s, e) => { ShellTools.Ps(AppSettings.DataFolderTrimmed); };
            Controls.AddRange(new Control[] { lblTitle, lblCopy, lblHome, lnkHome, lblDir, lnkDir });

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(430, 160);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Jis";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "关于我们";
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }
    }
}
