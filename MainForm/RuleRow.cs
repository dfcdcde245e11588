using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 规则行的类型。排序时开头在前、结尾在后；各种“匹配”行取同一个值，按添加顺序排在中间。
    /// </summary>
    internal enum RuleRowType
    {
        /// <summary> 开头（字符串或表达式） </summary>
        Start = 0,

        /// <summary> 匹配（中间的一段） </summary>
        Match = 1,

        /// <summary> 字符与次数（CharRepeatRuleForm） </summary>
        Sd = Match,

        /// <summary> 常用正则（CommonRegexForm） </summary>
        Function = Match,

        /// <summary> 预生成用 </summary>
        Pri = Match,

        /// <summary> 文本或正则（TextRuleForm） </summary>
        匹配 = Match,

        /// <summary> 正则 </summary>
        匹配2 = 2,

        /// <summary> 全文 </summary>
        全文 = 3,

        /// <summary> 结尾（字符串或表达式） </summary>
        End = 9,
    }

    /// <summary>
    /// 一条规则行：代码（正则）、说明，以及生成它的编辑器的数据（只有一种不为空，开头/结尾行为 Strings）。
    /// </summary>
    internal class RuleRow
    {
        public Guid Guid { get; set; }
        public RuleRowType Type { get; set; }
        public string Code { get; set; }
        public string CharDesc { get; set; }
        public string LongDesc { get; set; }
        public string SimDesc { get; set; }

        /// <summary> 字符（CharRepeatRuleForm，与 Repeat 一起） </summary>
        public CharSetSpec CharSet { get; set; }

        /// <summary> 次数（CharRepeatRuleForm） </summary>
        public QuantifierSetting Repeat { get; set; }

        /// <summary> 字符串或表达式（TextRuleForm） </summary>
        public StringSpec Strings { get; set; }

        /// <summary> 常用正则（CommonRegexForm） </summary>
        public CommonRegexSpec CommonRegex { get; set; }
    }

    /// <summary>
    /// 编辑窗口的参数：要编辑的行（添加时为 null）、保存后的回调、行类型、是否加括号分组。
    /// </summary>
    internal class RuleEditArgs
    {
        public RuleRow Model { get; set; }
        public Action<RuleRow> Action { get; set; }
        public RuleRowType Type { get; set; }
        public bool Grouped { get; set; }
    }

    /// <summary>
    /// 字符：Select 1 为单选预设（Pn 为 CharPresetChoice），2 为多选加自定义字符（Pn 为 CharMixChoice）。
    /// </summary>
    internal class CharSetSpec
    {
        public int Select { get; set; }
        public object Pn { get; set; }
        public string Code { get; set; }
    }

    /// <summary> 单选预设：选中的单选按钮名 </summary>
    internal class CharPresetChoice
    {
        public string Name { get; set; }
    }

    /// <summary> 多选：选中的字符集、自定义字符、是否取反 </summary>
    internal class CharMixChoice
    {
        public List<ContentItem> Cns { get; set; }
        public string Cs { get; set; }
        public bool Cr { get; set; }
    }

    /// <summary> 字符串或表达式（每行一个）：是否按文本转义、是否匹配但不捕获 </summary>
    internal class StringSpec
    {
        public List<string> Texts { get; set; }
        public bool Conv { get; set; }
        public bool Mc { get; set; }
    }

    /// <summary> 常用正则：选中的单选按钮名与表达式 </summary>
    internal class CommonRegexSpec
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
