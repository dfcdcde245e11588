using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;
using Tool.Service;

namespace Tool.MainForm
{
    /// <summary> 代理设置：代理服务器（M1–M5）、代理用于哪些请求（M6–M9），可测试代理 </summary>
    internal class ProxyPage : SettingsPage
    {
        internal readonly CheckBox cbxM1;
        internal readonly TextBox tbxM2;
        internal readonly NumericUpDown nudM3;
        internal readonly TextBox tbxM4;
        internal readonly TextBox tbxM5;
        internal readonly CheckBox cbxM6;
        internal readonly CheckBox cbxM7;
        internal readonly CheckBox cbxM8;
        internal readonly CheckBox cbxM9;
        internal readonly TextBox tbxTest;
        internal readonly Button btnTest;
        internal readonly Label lblTest;

        /// <summary>
        /// The test button tries the proxy typed in the boxes even when "使用 HTTP 代理" is unchecked,
        /// so nothing has to be saved before testing.
        /// </summary>
        public ProxyPage() : base("Spy")
        {
            Group("代理服务器");
            cbxM1 = Check("使用 HTTP 代理");
            tbxM2 = Input("地址", 300);
            // The box accepts port 0, but saving with the proxy enabled rejects anything at or
            // below 0.
            nudM3 = Number("端口", 0, 65535);
            tbxM4 = Input("用户名", 300);
            tbxM5 = Input("密码", 300);
            tbxM5.PasswordChar = '*';
            Group("代理用于");
            cbxM6 = Check("网页");
            cbxM7 = Check("资源内容");
            cbxM8 = Check("资源原始数据");
            cbxM9 = Check("其它请求");
            Group("测试代理");
            tbxTest = Input("测试网址", 440);
            tbxTest.Text = WebResourceHelper.GetConfigValue("ServerUrl");
            lblTest = Note("");
            // The button goes 10 px right of the test box and 2 px higher, so the 25 px button
            // lines up with the text box.
            btnTest = new Button { Text = "测试", Size = new Size(80, 25), Location = new Point(tbxTest.Right + 10, tbxTest.Top - 2) };
            // It is added to the test box's own parent so both use the same coordinates.
            tbxTest.Parent.Controls.Add(btnTest);
            btnTest.Click += async (s, e) =>
            {
                var url = tbxTest.Text.Trim();
                if (tbxM2.Text.IsWhiteSpace() || !url.IsHttpUrl())
                {
                    lblTest.Text = "请填写代理地址和以 http:// 或 https:// 开头的测试网址";
                    return;
                }
                // The button stays disabled while a test is running, so a second click can't start
                // an overlapping test.
                btnTest.Enabled = false;
                lblTest.Text = "正在测试...";
                // Values are read here on the UI thread because the worker in Task.Run must not
                // touch controls.
                string host = tbxM2.Text.Trim(), user = tbxM4.Text, pwd = tbxM5.Text;
                var port = Value(nudM3);
                var ok = await Task.Run(() => HttpDownloader.TestProxy(new List<string> { url }, host, port, user, pwd));
                lblTest.Text = ok ? "代理可用" : "代理不可用：通过代理没有取到测试网址的网页";
                btnTest.Enabled = true;
            };
            Done();

            InitData = (t, m, b) =>
            {
                var self = (ProxyPage)t;
                // M1 is stored as 1 or 0 (see below); any positive value counts as enabled.
                self.cbxM1.Checked = m.M1 > 0;
                self.tbxM2.Text = m.M2;
                Set(self.nudM3, m.M3);
                self.tbxM4.Text = m.M4;
                self.tbxM5.Text = m.M5;
                self.cbxM6.Checked = m.M6;
                self.cbxM7.Checked = m.M7;
                self.cbxM8.Checked = m.M8;
                self.cbxM9.Checked = m.M9;
            };
            SetValue = (t, m) =>
            {
                var self = (ProxyPage)t;
                var host = self.tbxM2.Text.Trim();
                if (self.cbxM1.Checked)
                {
                    // Host and port are required only when the proxy is enabled; otherwise an
                    // empty host or port 0 is saved as is.
                    if (host.Length == 0) return Fail("请填写代理地址", self.tbxM2);
                    if (Value(self.nudM3) <= 0) return new ConfigResult("请填写代理端口") { NumberBox = self.nudM3 };
                }
                m.M1 = self.cbxM1.Checked ? 1 : 0;
                m.M2 = host;
                m.M3 = Value(self.nudM3);
                m.M4 = self.tbxM4.Text.Trim();
                m.M5 = self.tbxM5.Text.Trim();
                m.M6 = self.cbxM6.Checked;
                m.M7 = self.cbxM7.Checked;
                m.M8 = self.cbxM8.Checked;
                m.M9 = self.cbxM9.Checked;
                return new ConfigResult();
            };
        }
    }
}
