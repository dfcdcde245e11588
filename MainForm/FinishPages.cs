using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary> 生成文件：下载完成后导出文件清单与首页文件（S1–S5） </summary>
    internal class OutputFilesPage : SettingsPage
    {
        internal readonly CheckBox cbxS1;
        internal readonly NumericUpDown nudS4;
        internal readonly TextBox tbxS5;
        internal readonly CheckBox cbxS2;
        internal readonly TextBox tbxS3;

        public OutputFilesPage() : base("Gf")
        {
            Group("文件清单");
            cbxS1 = Check("导出已下载文件的清单");
            // Each list holds 1 to 50000 files.
            nudS4 = Number("每个清单的文件数", 1, 50000);
            tbxS5 = Input("清单中网址的域名");
            Note("如 http://www.example.com，清单中的网址以它开头；留空时只写文件路径");
            Group("首页文件");
            cbxS2 = Check("导出首页文件");
            tbxS3 = Lines("首页内容", 200);
            Done();

            InitData = (t, m, b) =>
            {
                var self = (OutputFilesPage)t;
                self.cbxS1.Checked = m.S1;
                Set(self.nudS4, m.S4);
                self.tbxS5.Text = m.S5;
                self.cbxS2.Checked = m.S2;
                self.tbxS3.Text = m.S3;
            };
            SetValue = (t, m) =>
            {
                var self = (OutputFilesPage)t;
                var dm = self.tbxS5.Text.Trim().TrimEndSlash();
                // A blank domain is allowed and means paths only. Anything else must be an http(s)
                // URL, or the page fails before any field of m is written.
                if (!dm.IsWhiteSpace() && !dm.IsHttpUrl()) return Fail(UiMessages.Lf, self.tbxS5);
                m.S1 = self.cbxS1.Checked;
                m.S4 = Value(self.nudS4);
                m.S5 = dm;
                m.S2 = self.cbxS2.Checked;
                m.S3 = self.tbxS3.Text;
                return new ConfigResult();
            };
        }
    }

    /// <summary> 运行程序：下载完成后打开的文件或程序（I1） </summary>
    internal class RunProgramPage : SettingsPage
    {
        internal readonly TextBox tbxI1;

        public RunProgramPage() : base("Srn")
        {
            Group("运行程序");
            tbxI1 = FileBox("文件", "程序|*.exe;*.bat;*.cmd|所有文件|*.*");
            Note("下载完成后打开这个文件；留空时不打开");
            Done();

            InitData = (t, m, b) => { ((RunProgramPage)t).tbxI1.Text = m.I1; };
            SetValue = (t, m) =>
            {
                var self = (RunProgramPage)t;
                // A non-null result is a failure, and then I1 keeps its old value.
                var r = CheckFile(self.tbxI1);
                if (r != null) return r;
                // Stored trimmed; a blank value means nothing is opened after download.
                m.I1 = self.tbxI1.Text.Trim();
                return new ConfigResult();
            };
        }
    }
}
