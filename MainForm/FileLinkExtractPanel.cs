using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 提取文件链接：选择目录，勾选文件类型，输入关键词（以 | 分隔），搜索含关键词的链接（WordSearch）。
    /// </summary>
    [ToolboxItem(false)]
    internal class FileLinkExtractPanel : UserControl
    {
        private GroupBox groupBox1;
        private TextBox tbxDir;
        private Button btnFolder;
        private CheckBox cbxHtml;
        private CheckBox cbxCss;
        private CheckBox cbxJs;
        private CheckBox cbxNo;
        private CheckBox cbxPh;
        private TextBox tbxWord;
        private Button btnSearch;
        private TextBox tbxMsg;
        private Label lblTip;

        internal FileLinkExtractPanel()
        {
            InitializeComponent();
            // The shared extract-page defaults are applied here, and WordSearch.Search below wires
            // up the search itself.
            this.InitExtractPage(new ExtractControls { Dir = tbxDir, Msg = tbxMsg, Btn = btnSearch, Tip = lblTip });
            WordSearch.Search(this, new WordSearchModel
            {
                TbxDir = tbxDir,
                BtnFolder = btnFolder,
                CbxHtml = cbxHtml,
                CbxCss = cbxCss,
                CbxJs = cbxJs,
                CbxNo = cbxNo,
                CbxPh = cbxPh,
                TbxWord = tbxWord,
                BtnSearch = btnSearch,
                TbxMsg = tbxMsg
            });
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox { Location = new Point(11, 11), Size = new Size(996, 612), Text = "提取文件链接", Name = "groupBox1" };
            this.tbxDir = new TextBox { Location = new Point(110, 40), Size = new Size(640, 26), Name = "tbxDir" };
            this.btnFolder = new Button { Location = new Point(770, 36), Size = new Size(120, 34), Name = "btnFolder", Text = "选择文件夹" };
            this.cbxHtml = new CheckBox { Location = new Point(110, 84), AutoSize = true, Name = "cbxHtml", Text = "网页", Checked = true };
            this.cbxCss = new CheckBox { Location = new Point(200, 84), AutoSize = true, Name = "cbxCss", Text = "css" };
            this.cbxJs = new CheckBox { Location = new Point(280, 84), AutoSize = true, Name = "cbxJs", Text = "js" };
            this.cbxNo = new CheckBox { Location = new Point(350, 84), AutoSize = true, Name = "cbxNo", Text = "无扩展名" };
            this.cbxPh = new CheckBox { Location = new Point(480, 84), AutoSize = true, Name = "cbxPh", Text = "按文件位置补全相对链接" };
            this.lblTip = new Label { Location = new Point(20, 84), Size = new Size(80, 22), Name = "lblTip", Text = "文件类型" };
            this.tbxWord = new TextBox { Location = new Point(110, 124), Size = new Size(640, 26), Name = "tbxWord" };
            this.btnSearch = new Button { Location = new Point(770, 120), Size = new Size(120, 34), Name = "btnSearch", Text = Tool.Common.ToolTexts.StartSearchText };
            this.tbxMsg = new TextBox { Location = new Point(20, 170), Size = new Size(956, 420), Name = "tbxMsg", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            this.groupBox1.Controls.Add(new Label { Location = new Point(20, 43), AutoSize = true, Text = "文件目录" });
            this.groupBox1.Controls.Add(new Label { Location = new Point(20, 127), AutoSize = true, Text = "关键词" });
            this.groupBox1.Controls.AddRange(new Control[] { this.tbxDir, this.btnFolder, this.lblTip, this.cbxHtml, this.cbxCss, this.cbxJs, this.cbxNo, this.cbxPh, this.tbxWord, this.btnSearch, this.tbxMsg });
            this.Controls.Add(this.groupBox1);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.Name = "Eul";
            this.Padding = new Padding(8);
            this.Size = new Size(1018, 634);
        }
    }
}
