namespace Tool.Common
{
    /// <summary>
    /// 硬件序列号的 WMI 名称、标记、网页判断和日志文字。
    /// </summary>
    internal static class TextResources
    {
        /// <summary>
        /// Key name, WMI class and property, for the baseboard and then the BIOS serial.
        /// </summary>
        internal const string LazyText074 = "BaseboardSerial";
        internal const string LazyText075 = "Win32_BaseBoard";
        internal const string LazyText076 = "SerialNumber";
        internal const string LazyText077 = "BiosSerial";
        internal const string LazyText078 = "Win32_BIOS";
        internal const string LazyText079 = "SerialNumber";
        internal const string LazyText080 = @"/\*.*?\*/";
        internal const string LazyText086 = "integrity";
        internal const string LazyText087 = "crossorigin";
        internal const string LazyText088 = "data-m{0}";
        internal const string LazyText089 = "m{0}";
        /// <summary>
        /// {0} is an attribute name and {1} a value. Both go into the regex as written, so callers
        /// must escape metacharacters.
        /// </summary>
        internal const string LazyText090 = @"\s*{0}\s*=\s*[""']?{1}[""']?";
        internal const string LazyText109 = "<head";
        internal const string LazyText110 = "<body";
        internal const string LazyText111 = "<div";
        internal const string LazyText112 = "</div>";
        internal const string LazyText113 = "<";
        internal const string LazyText114 = "/>";
        // {0} 为 BaseFolder
        internal const string LazyText115 = "{0}Setting/Data.dat";
        // 数据文件的期望 MD5：不提供，检查一律不通过
        internal const string LazyText116 = "";
        internal const string LazyText117 = "网页解析失败，原文已保存为 {0}.html";
        /// <summary>
        /// {0} is BaseFolder and {1} is the same name as in LazyText117.
        /// </summary>
        internal const string LazyText118 = "{0}Logs/{1}.html";
        // 静态自动属性的字段名
        internal const string LazyText122 = "<{0}>k__BackingField";
    }
}
