namespace Tool.Common
{
    /// <summary>
    /// 设置窗口的文字和文件，以及未授权时的日志。
    /// </summary>
    internal static class Tw
    {
        internal const string Eq = "本软件受版权保护，未经授权不得用于商业用途";
        // {0} 为 AppSettings.DataFolder；记录上次打开的设置页
        internal const string Fg = "{0}Setting/Setting.ini";
        // 上次设置页令牌的密钥
        internal const string Na = "StgLastPage";
        internal const string Jf = "未授权版本，已跳过部分链接（{0}）";
    }
}
