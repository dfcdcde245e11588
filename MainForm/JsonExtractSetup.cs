using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 提取 JSON 字段值页的控件：提取页的共同控件加字段名框。
    /// </summary>
    internal class JsonExtractControls : ExtractControls
    {
        public TextBox Field { get; set; }
    }

    /// <summary>
    /// 提取 JSON 字段值页的默认样式：与提取文件链接相同，字段名框加提示。
    /// </summary>
    internal static class JsonExtractSetup
    {
        internal static void Apply(UserControl self, JsonExtractControls m)
        {
            // The shared extract-page defaults come first; the field box is the only addition.
            ExtractSetup.Apply(self, m);
            m.Field?.SelectAllText("字段名，多个用 | 分隔；层级字段写成 a.b");
        }
    }
}
