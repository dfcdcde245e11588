using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 提取文件 JSON 字段值：选择目录，输入字段名（多个以 | 分隔，层级写成 a.b），
    /// 读取目录中的 .json 文件，把每个文件中该字段的所有值按顺序写到文本文件（每个文件最多 20000 行）。
    /// </summary>
    [ToolboxItem(false)]
    internal class JsonFieldExtractPanel : UserControl
    {
        private GroupBox groupBox1;
        private TextBox tbxDir;
        private Button btnFolder;
        private CheckBox cbxSub;
        private TextBox tbxField;
        private Button btnSearch;
        private TextBox tbxMsg;
        private Label lblTip;
        private BackgroundWorker Bgw;

        internal JsonFieldExtractPanel()
        {
            InitializeComponent();
            this.InitJsonExtractPage(new JsonExtractControls { Dir = tbxDir, Msg = tbxMsg, Btn = btnSearch, Tip = lblTip, Field = tbxField });
            btnFolder.Click += (s, e) => tbxDir.SelectFolder();
            btnSearch.Click += (s, e) => Start();
            // Result is the output folder or null, and only a folder is opened on completion.
            Bgw.DoWork += (s, e) => e.Result = Extract((JsonExtractArgs)e.Argument, m => Bgw.ReportProgress(0, m));
            Bgw.ProgressChanged += (s, e) => tbxMsg.Text = e.UserState.ToString();
            Bgw.RunWorkerCompleted += (s, e) =>
            {
                btnSearch.Enabled = true;
                // Errors not caught in Extract, such as an unreadable folder or file, end up here
                // as the message text.
                if (e.Error != null) tbxMsg.Text = e.Error.Message;
                else if (e.Result is string dir) ProcessLauncher.Ps(dir);
            };
        }

        private void Start()
        {
            var dir = tbxDir.Text.Trim();
            if (dir.IsWhiteSpace() || !Directory.Exists(dir))
            {
                this.ParentForm.Message(ToolTexts.FolderMissingText, 1000);
                tbxDir.Focus();
                return;
            }
            // Blank names are dropped, e.g. "a| |b.c" gives a and b.c.
            var fields = tbxField.Text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
            if (fields.Count == 0)
            {
                this.ParentForm.Message("请输入字段名", 1000);
                tbxField.Focus();
                return;
            }
            btnSearch.Enabled = false;
            Bgw.RunWorkerAsync(new JsonExtractArgs { Dir = dir, Fields = fields, Sub = cbxSub.Checked });
        }

        /// <summary>
        /// 提取参数
        /// </summary>
        internal class JsonExtractArgs
        {
            public string Dir { get; set; }
            public List<string> Fields { get; set; }
            public bool Sub { get; set; }
        }

        /// <summary>
        /// 提取并写出；返回写出的目录，没有值时为 null
        /// </summary>
        internal static string Extract(JsonExtractArgs arg, Action<string> msg)
        {
            // Sorted by path so values come out in the same order on every run.
            var files = Directory.GetFiles(arg.Dir, "*.json", arg.Sub ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).OrderBy(p => p).ToList();
            msg($"找到 {files.Count} 个 JSON 文件");
            var values = new List<string>();
            for (var i = 0; i < files.Count; i++)
            {
                msg($"{i + 1}/{files.Count} {files[i]}");
                JToken json;
                try
                {
                    // Only JsonException is caught. Read errors stop the whole extraction.
                    json = JToken.Parse(File.ReadAllText(files[i], Encoding.UTF8));
                }
                catch (JsonException)
                {
                    // 不是有效 JSON 的文件跳过
                    continue;
                }
                foreach (var f in arg.Fields)
                {
                    // "$.." searches at any depth, so "a.b" finds every b directly under any a.
                    foreach (var t in json.SelectTokens("$.." + f))
                    {
                        // Scalars are written as their plain value, and objects and arrays as
                        // compact JSON on one line.
                        values.Add(t is JValue v ? Convert.ToString(v.Value) : t.ToString(Formatting.None));
                    }
                }
            }

            // No folder is created when no value is found.
            if (values.Count == 0)
            {
                msg($"共 {files.Count} 个 JSON 文件，没有找到字段 {string.Join("|", arg.Fields)}");
                return null;
            }

            var baseDir = AppSettings.DataFolder + ToolTexts.WebsiteFolder + "JsonValues";
            var dir = baseDir;
            var n = 0;
            // Each run gets a new folder (JsonValues, then JsonValues_1, JsonValues_2), so earlier
            // results are never overwritten.
            while (Directory.Exists(dir))
            {
                n++;
                dir = $"{baseDir}_{n}";
            }
            dir.CreateDir();
            var j = 0;
            // At most 20000 values per file, numbered from 1. For example, 45000 values give three
            // files of 20000, 20000 and 5000 lines.
            values.ForBatch(20000, items =>
            {
                j++;
                File.WriteAllText(string.Format(ToolTexts.ResultFileFormat, dir, j), string.Join(Environment.NewLine, items), Encoding.UTF8);
            });
            msg($"共 {files.Count} 个 JSON 文件，提取到 {values.Count} 个值，已保存到：{dir}");
            return dir;
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox { Location = new Point(11, 11), Size = new Size(996, 612), Text = "提取文件JSON字段值", Name = "groupBox1" };
            this.tbxDir = new TextBox { Location = new Point(110, 40), Size = new Size(640, 26), Name = "tbxDir" };
            this.btnFolder = new Button { Location = new Point(770, 36), Size = new Size(120, 34), Name = "btnFolder", Text = "选择文件夹" };
            this.cbxSub = new CheckBox { Location = new Point(110, 84), AutoSize = true, Name = "cbxSub", Text = "包含子目录", Checked = true };
            this.lblTip = new Label { Location = new Point(20, 84), Size = new Size(80, 22), Name = "lblTip", Text = "文件" };
            this.tbxField = new TextBox { Location = new Point(110, 124), Size = new Size(640, 26), Name = "tbxField" };
            this.btnSearch = new Button { Location = new Point(770, 120), Size = new Size(120, 34), Name = "btnSearch", Text = "开始提取" };
            this.tbxMsg = new TextBox { Location = new Point(20, 170), Size = new Size(956, 420), Name = "tbxMsg", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            this.groupBox1.Controls.Add(new Label { Location = new Point(20, 43), AutoSize = true, Text = "文件目录" });
            this.groupBox1.Controls.Add(new Label { Location = new Point(20, 127), AutoSize = true, Text = "字段名" });
            this.groupBox1.Controls.AddRange(new Control[] { this.tbxDir, this.btnFolder, this.lblTip, this.cbxSub, this.tbxField, this.btnSearch, this.tbxMsg });
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.Name = "Jve";
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
            this.Bgw = new BackgroundWorker { WorkerReportsProgress = true };
        }
    }
}
