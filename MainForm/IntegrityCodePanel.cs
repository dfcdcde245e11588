using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 生成资源验证代码：取得脚本或样式表，按所选算法算出子资源完整性（integrity）值，
    /// 给出带 integrity 的 script 或 link 标签。每行一个地址。
    /// </summary>
    [ToolboxItem(false)]
    internal class IntegrityCodePanel : UserControl
    {
        internal TextBox tbxUrl;
        internal ComboBox cbxAlg;
        internal Button btnGen;
        internal TextBox tbxResult;

        public IntegrityCodePanel()
        {
            InitializeComponent();
            cbxAlg.Items.AddRange(new object[] { "sha256", "sha384", "sha512" });
            // Index 1 makes sha384 the default.
            cbxAlg.SelectedIndex = 1;
            tbxResult.SelectAllText();
            btnGen.Click += async (s, e) =>
            {
                // Blank lines are dropped, and each remaining line is one URL.
                var urls = tbxUrl.Lines.Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
                if (urls.Count == 0)
                {
                    FindForm()?.Message("请输入脚本或样式表的地址", 1500);
                    return;
                }
                var alg = cbxAlg.Text;
                btnGen.Enabled = false;
                tbxResult.Text = "正在生成...";
                // Runs off the UI thread. A failed URL becomes an HTML comment with the reason, so
                // there is always one output line per input line.
                var lines = await Task.Run(() => urls.Select(u => Generate(u, alg, out var msg) ?? "<!-- " + u + "：" + msg + " -->").ToList());
                tbxResult.Text = string.Join(Environment.NewLine, lines);
                btnGen.Enabled = true;
            };
        }

        /// <summary>
        /// 取得地址的内容并生成标签；地址为空、格式不对或取不到时返回 null，msg 为原因。
        /// </summary>
        internal static string Generate(string url, string alg, out string msg)
        {
            msg = null;
            if (url.IsWhiteSpace())
            {
                msg = "地址为空";
                return null;
            }
            if (!url.IsHttpUrl())
            {
                msg = "地址应以 http:// 或 https:// 开头";
                return null;
            }
            byte[] data;
            string type;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(url);
                // Both limits are in milliseconds: 15 seconds for the response and for each read.
                req.Timeout = 15000;
                req.ReadWriteTimeout = 15000;
                req.UserAgent = ClientSettings.UserAgent;
                using (var res = (HttpWebResponse)req.GetResponse())
                using (var ms = new MemoryStream())
                {
                    res.GetResponseStream().CopyTo(ms);
                    data = ms.ToArray();
                    // A null content type is treated as empty so the css test below cannot throw.
                    type = res.ContentType ?? "";
                }
            }
            catch (Exception ex)
            {
                msg = "无法取得：" + ex.Message;
                return null;
            }
            var integrity = Integrity(data, alg);
            // Query and fragment are cut before the extension test, e.g. "a.css?v=2" still counts
            // as a stylesheet.
            var path = url.Split('?', '#')[0];
            // A stylesheet is recognised by its content type or a .css path. Everything else gets
            // a script tag.
            var isCss = type.IndexOf("css", StringComparison.OrdinalIgnoreCase) >= 0 || path.EndsWith(".css", StringComparison.OrdinalIgnoreCase);
            return isCss
                ? string.Format("<link rel=\"stylesheet\" href=\"{0}\" integrity=\"{1}\" crossorigin=\"anonymous\" />", url, integrity)
                : string.Format("<script src=\"{0}\" integrity=\"{1}\" crossorigin=\"anonymous\"></script>", url, integrity);
        }

        /// <summary> 完整性值：算法名、连字符、摘要的 Base64，如 sha384-… </summary>
        internal static string Integrity(byte[] data, string alg)
        {
            HashAlgorithm h;
            switch (alg)
            {
                case "sha256": h = SHA256.Create(); break;
                case "sha512": h = SHA512.Create(); break;
                // Any unknown name falls back to sha384, and the prefix is rewritten so it matches
                // the hash used.
                default: alg = "sha384"; h = SHA384.Create(); break;
            }
            using (h)
            {
                // A sha384 digest is 48 bytes, which gives 64 Base64 characters after "sha384-".
                return alg + "-" + Convert.ToBase64String(h.ComputeHash(data));
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            var font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            var lblUrl = new Label { Text = "脚本或样式表的地址（每行一个）", AutoSize = true, Location = new Point(30, 20) };
            tbxUrl = new TextBox { Name = "tbxUrl", Multiline = true, ScrollBars = ScrollBars.Vertical, WordWrap = false, Location = new Point(30, 46), Size = new Size(960, 170) };
            var lblAlg = new Label { Text = "算法", AutoSize = true, Location = new Point(30, 234) };
            cbxAlg = new ComboBox { Name = "cbxAlg", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 230), Size = new Size(120, 25) };
            btnGen = new Button { Name = "btnGen", Text = "生成验证代码", Location = new Point(220, 228), Size = new Size(140, 30) };
            tbxResult = new TextBox { Name = "tbxResult", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Location = new Point(30, 270), Size = new Size(960, 340) };

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = font;
            Controls.AddRange(new Control[] { lblUrl, tbxUrl, lblAlg, cbxAlg, btnGen, tbxResult });
            Name = "Ity";
            Size = new Size(1018, 634);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
