using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DwrUi.Forms;
using Tool.Common;
using Tool.Handler;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 输入注册码：注册码交给授权服务器验证（EventArgsExtensions → SiteVerifier），
    /// 服务器不认可时按离线注册码（RegistrationService.AddReg）处理；都不成立则注册失败。
    /// 控件由 UiHelper.RegLayout → Rui.A 排列并绑定。
    /// </summary>
    internal class Rsw : BaseForm
    {
        /// <summary> 标题 </summary>
        internal Label A;
        /// <summary> 机器码 </summary>
        internal TextBox B;
        /// <summary> 复制机器码 </summary>
        internal Button C;
        /// <summary> “机器码”标签 </summary>
        internal Label D;
        /// <summary> 注册码 </summary>
        internal TextBox E;
        /// <summary> 注册 </summary>
        internal Button F;
        /// <summary> “注册码”标签 </summary>
        internal Label G;
        /// <summary> 结果 </summary>
        internal Label H;
        /// <summary> 说明 </summary>
        internal Label I;
        /// <summary> 在后台验证注册码 </summary>
        internal BackgroundWorker Q;

        /// <summary>
        /// RegLayout must run last, after every control exists and has been added to the form.
        /// </summary>
        public Rsw()
        {
            A = new Label { Name = "A", Text = "输入注册码", AutoSize = true, Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel, 134) };
            B = new TextBox { Name = "B", ReadOnly = true };
            C = new Button { Name = "C", Text = "复制" };
            D = new Label { Name = "D", Text = "机器码", AutoSize = true };
            E = new TextBox { Name = "E", Multiline = true, ScrollBars = ScrollBars.Vertical };
            F = new Button { Name = "F", Text = "注册" };
            G = new Label { Name = "G", Text = "注册码", AutoSize = true };
            H = new Label { Name = "H", AutoSize = false, ForeColor = Color.FromArgb(245, 108, 108) };
            I = new Label { Name = "I", AutoSize = false, ForeColor = Color.Gray, Text = "注册码由授权服务器验证；验证通过后重启软件生效。" };
            Q = new BackgroundWorker();

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(460, 330);
            Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Rsw";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "输入注册码";
            Controls.AddRange(new Control[] { A, B, C, D, E, F, G, H, I });
            // E is multiline without AcceptsReturn, so Enter there clicks Register instead of
            // adding a new line.
            AcceptButton = F;

            this.RegLayout();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return UiHelper.Esc(this, msg, keyData);
        }
    }

    /// <summary> 输入注册码窗口的控件（Rui.A 用） </summary>
    internal class Rgm
    {
        /// <summary> 标题 </summary>
        public Label A { get; set; }
        /// <summary> 结果 </summary>
        public Label B { get; set; }
        /// <summary> 复制机器码 </summary>
        public Button C { get; set; }
        /// <summary> 注册 </summary>
        public Button D { get; set; }
        /// <summary> 机器码 </summary>
        public TextBox E { get; set; }
        /// <summary> 注册码 </summary>
        public TextBox F { get; set; }
        // 以下只用于排列：各行的控件与窗口
        public TextBox Lb { get; set; }
        public Label Ld { get; set; }
        public TextBox Le { get; set; }
        public Form Lf { get; set; }
        public Label Lg { get; set; }
        public Label Lh { get; set; }
        public Label Li { get; set; }
        public BackgroundWorker Q { get; set; }
    }

    /// <summary> 输入注册码窗口：排列控件，绑定复制、注册与验证结果 </summary>
    internal class Rui
    {
        internal static void A(Rgm m)
        {
            // 排列：标题；机器码行；注册码行；按钮；结果；说明
            m.A.Location = new Point(20, 16);
            m.Ld.Location = new Point(20, 63);
            // The rows fit in the 460x330 client area; the last label ends at 282 + 36 = 318.
            m.Lb.SetBounds(80, 60, 270, 23);
            m.C.SetBounds(360, 59, 80, 25);
            m.Lg.Location = new Point(20, 103);
            m.Le.SetBounds(80, 100, 360, 90);
            m.D.SetBounds(80, 200, 360, 32);
            m.Lh.SetBounds(20, 242, 420, 36);
            m.Li.SetBounds(20, 282, 420, 36);

            m.E.Text = Gv.A7;
            m.C.Click += (s, e) =>
            {
                // Clipboard.SetText throws on an empty string, so an empty machine code is not
                // copied.
                if (!string.IsNullOrEmpty(m.E.Text)) Clipboard.SetText(m.E.Text);
            };

            m.Q.DoWork += (s, e) =>
            {
                // 先由授权服务器验证；不成立时按离线注册码保存（同样需要本机的注册码）
                var text = e.ToStirng();
                // The offline route is tried only when server verification returned no text.
                if (string.IsNullOrEmpty(text) && new RegistrationService().AddReg(e.Argument.ToString()))
                    text = "注册码已保存，重启软件后生效。";
                e.Result = text;
            };
            m.Q.RunWorkerCompleted += (s, e) =>
            {
                // 验证结束前窗口已关闭
                if (m.Lf.IsDisposed) return;
                m.D.Enabled = true;
                // If DoWork threw, the result is treated like an empty one and shows the failure
                // message.
                var text = e.Error == null ? e.Result as string : null;
                if (string.IsNullOrEmpty(text))
                {
                    m.B.ForeColor = Color.FromArgb(245, 108, 108);
                    m.B.Text = "注册失败：注册码无效，或授权服务器没有通过验证。";
                    return;
                }
                m.B.ForeColor = Color.FromArgb(103, 194, 58);
                m.B.Text = text;
            };
            m.D.Click += (s, e) =>
            {
                // RunWorkerAsync throws while the worker is busy, so repeated clicks are ignored.
                if (m.Q.IsBusy) return;
                m.D.Enabled = false;
                m.B.ForeColor = Color.Gray;
                m.B.Text = "正在验证...";
                // The trimmed code becomes e.Argument, which DoWork reads back with ToString().
                m.Q.RunWorkerAsync(m.F.Text.Trim());
            };
            // The worker is disposed with the form; the completed handler checks IsDisposed for
            // that reason.
            m.Lf.FormClosed += (s, e) => { m.Q.Dispose(); };
        }
    }
}
