namespace Tool.MainForm
{
    /// <summary>
    /// 常用正则表达式（添加常用正则窗口 Urg 的各选项，以及自定义字符的转义）。
    /// </summary>
    internal static class Crx
    {
        // 腾讯QQ号
        internal const string A = "[1-9][0-9]{4,10}";
        // 身份证号
        internal const string B = @"[1-9]\d{5}(?:18|19|20)\d{2}(?:0[1-9]|1[0-2])(?:0[1-9]|[12]\d|3[01])\d{3}[\dXx]";
        // 国内手机号码
        internal const string C = @"1[3-9]\d{9}";
        // 国内固话号码
        internal const string D = @"0\d{2,3}-?\d{7,8}";
        // Email地址
        internal const string E = @"[\w.+-]+@[\w-]+(?:\.[\w-]+)+";
        // 邮政编码
        internal const string F = @"[1-9]\d{5}";
        // 网址URL
        internal const string G = @"https?://[^\s""<>]+";
        // IP地址
        internal const string H = @"(?:(?:25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(?:25[0-5]|2[0-4]\d|1?\d?\d)";
        // 日期格式
        internal const string I = @"\d{4}[-/.](?:0?[1-9]|1[0-2])[-/.](?:0?[1-9]|[12]\d|3[01])";
        // 用户名
        internal const string J = "[a-zA-Z][a-zA-Z0-9_]{4,15}";
        // 整数
        internal const string K = @"-?\d+";
        // 正整数
        internal const string L = @"[1-9]\d*";
        // 负整数
        internal const string M = @"-[1-9]\d*";
        // 正浮点数
        internal const string N = @"\d+\.\d+";
        // 负浮点数
        internal const string O = @"-\d+\.\d+";
        // 中文字符
        internal const string P = @"[\u4e00-\u9fa5]";
        // 双字节字符
        internal const string Q = @"[^\x00-\xff]";
        // 自定义字符中需要转义的字符（字符集内有特殊含义的字符）
        internal const string Gc = @"[\\\^\-\[\]]";
    }
}
