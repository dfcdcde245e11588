using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 设置窗口标题时用到的保存按钮和编辑参数。
    /// </summary>
    internal class RuleFormTitle
    {
        public Button Btn { get; set; }
        public RuleEditArgs Md { get; set; }
    }
}
