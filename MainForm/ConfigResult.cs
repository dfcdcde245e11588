/*
 * Carries the outcome of a validation together with the input control it concerns; the message
 * constructor marks failure, and the parameterless one marks success with no message.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    /// <summary>
    /// 验证结果
    /// </summary>
    internal class ConfigResult
    {
        
        /// <summary>
        /// A failure result: Succeeded is false and msg is kept as the reason.
        /// </summary>
        public ConfigResult(string msg)
        {
            this.Succeeded = false;
            this.Msg = msg;
        }
        public ConfigResult()
        {
            this.Succeeded = true;
            this.Msg = null;
        }
        public bool Succeeded { get; set; }
        public string Msg { get; set; }
        public TextBox InputBox { get; set; }
        public ComboBox ChoiceBox { get; set; }
        public NumericUpDown NumberBox { get; set; }

        // SettingsForm 读的名字
        public bool Ok { get => Succeeded; set => Succeeded = value; }
        /// <summary>
        /// Tbx, Cbx and Nud are two-way aliases for InputBox, ChoiceBox and NumberBox, so setting
        /// either name changes the same stored value.
        /// </summary>
        public TextBox Tbx { get => InputBox; set => InputBox = value; }
        public ComboBox Cbx { get => ChoiceBox; set => ChoiceBox = value; }
        public NumericUpDown Nud { get => NumberBox; set => NumberBox = value; }
    }
}
