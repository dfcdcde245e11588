using System.Collections.Generic;
using DwrUtility;

namespace Tool.Handler
{
    /// <summary>
    /// 以替换方式改写网页文本：Replace 立即把链接的原写法换成新路径（一次扫描，换过的文字不会再被匹配），
    /// AddMap 记下占位符与其真实值，GetResult 最后把占位符换回真实值。
    /// </summary>
    internal class ReplaceBiz
    {
        private string Text { get; set; }

        private bool IgnoreCase { get; }

        private Dictionary<string, string> Map { get; } = new Dictionary<string, string>();

        /// <param name="text">网页文本</param>
        /// <param name="ignoreCase">链接写法是否不区分大小写</param>
        internal ReplaceBiz(string text, bool ignoreCase)
        {
            // Null becomes empty, so ReplaceNew never receives null.
            Text = text ?? "";
            IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// 记下占位符（键）与真实值（值），同一占位符以后来的为准
        /// </summary>
        internal void AddMap(Dictionary<string, string> map)
        {
            if (map == null) return;
            foreach (var kv in map)
            {
                Map[kv.Key] = kv.Value;
            }
        }

        /// <summary>
        /// 把文本中的键换成值；键在前的优先（调用方已按长度从长到短排好）
        /// </summary>
        internal void Replace(Dictionary<string, string> dict)
        {
            if (dict == null || dict.Count == 0) return;
            Text = Text.ReplaceNew(dict, IgnoreCase);
        }

        internal string GetResult()
        {
            // With no placeholders recorded, the text is returned as it is.
            if (Map.Count == 0) return Text;
            // Placeholders always match case-sensitively, whatever IgnoreCase was for the links.
            return Text.ReplaceNew(Map, false);
        }
    }
}
