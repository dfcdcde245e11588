namespace Tool.MainForm
{
    /// <summary>
    /// 授权校验读取授权记录和授权设置字符串时用的下标：记录按 Id 排序后取第 T 条的令牌、第 O 条的密钥后半，
    /// 设置字符串取第 Y + P（即 Secret + Key）个作为密钥前半。
    /// </summary>
    internal static class IndexConstants
    {
        internal const int T = 1;
        internal const int O = 1;
        internal const int Y = 2;
        internal const int P = 1;
        internal const int Secret = 2;
        internal const int Key = 1;
    }
}
