namespace Tool.Common
{
    /// <summary>
    /// ValueExtractor 的扫描状态：文本、键，以及左右两侧可接受的字符。
    /// </summary>
    internal class ParseContext
    {
        public char[] Chars { get; set; }

        public char[] Keys { get; set; }

        public char[] Lc { get; set; }

        public char[] Lcc { get; set; }

        public char[] Rc { get; set; }

        public char[] Rcc { get; set; }

        public char[] Rc2 { get; set; }

        public char[] A1 { get; set; }

        public char[] A2 { get; set; }

        public char[] B1 { get; set; }

        /// <summary>
        /// 把 "\/" 还原为 "/"
        /// </summary>
        public bool Gr { get; set; }

        /// <summary>
        /// 把 \u 转义还原为字符
        /// </summary>
        public bool Du { get; set; }
    }

    /// <summary>
    /// 取值的开始与引号类型（1 双引号，2 单引号，3 无引号）
    /// </summary>
    internal class ValueState
    {
        public bool Start { get; set; }

        public int Type { get; set; }
    }

    /// <summary>
    /// 取值选项
    /// </summary>
    internal class ExtractOptions
    {
        public bool Gr { get; set; }

        public bool Du { get; set; }
    }
}
