namespace Tool.MainForm
{
    /// <summary>
    /// 常用正则表达式（添加常用正则窗口 CommonRegexForm 的各选项，以及自定义字符的转义）。
    /// </summary>
    internal static class CommonRegexPatterns
    {
        // 腾讯QQ号
        internal const string QqNumber = "[1-9][0-9]{4,10}";
        // 身份证号
        internal const string IdCardNumber = @"[1-9]\d{5}(?:18|19|20)\d{2}(?:0[1-9]|1[0-2])(?:0[1-9]|[12]\d|3[01])\d{3}[\dXx]";
        // 国内手机号码
        internal const string MobileNumber = @"1[3-9]\d{9}";
        // 国内固话号码
        internal const string PhoneNumber = @"0\d{2,3}-?\d{7,8}";
        // Email地址
        internal const string Email = @"[\w.+-]+@[\w-]+(?:\.[\w-]+)+";
        // 邮政编码
        internal const string PostCode = @"[1-9]\d{5}";
        // 网址URL
        internal const string Url = @"https?://[^\s""<>]+";
        // IP地址
        internal const string IpAddress = @"(?:(?:25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(?:25[0-5]|2[0-4]\d|1?\d?\d)";
        // 日期格式
        internal const string Date = @"\d{4}[-/.](?:0?[1-9]|1[0-2])[-/.](?:0?[1-9]|[12]\d|3[01])";
        // 用户名
        internal const string UserName = "[a-zA-Z][a-zA-Z0-9_]{4,15}";
        // 整数
        internal const string Integer = @"-?\d+";
        // 正整数
        internal const string PositiveInteger = @"[1-9]\d*";
        // 负整数
        internal const string NegativeInteger = @"-[1-9]\d*";
        // 正浮点数
        internal const string PositiveFloat = @"\d+\.\d+";
        // 负浮点数
        internal const string NegativeFloat = @"-\d+\.\d+";
        // 中文字符
        internal const string ChineseChar = @"[\u4e00-\u9fa5]";
        // 双字节字符
        internal const string DoubleByteChar = @"[^\x00-\xff]";
        // 自定义字符中需要转义的字符（字符集内有特殊含义的字符）
        internal const string CharClassEscapes = @"[\\\^\-\[\]]";
    }
}
