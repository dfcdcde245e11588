namespace Tool.Handler
{
    /// <summary>
    /// 注册码保存时用的截取位置和随机数范围（| 分隔的整数）。
    /// </summary>
    internal static class Xf
    {
        // MD5 截取的起点和长度，得到 8 个字符的 DES 密钥
        internal const string Ge = "8|8|8|8|8|8|8|8|8|8";
        // 随机数的下限和上限
        internal const string Id = "10000000|10000000|10000000|10000000|10000000|10000000|10000000|10000000|10000000|10000000";
    }
}
