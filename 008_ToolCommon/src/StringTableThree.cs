namespace Tool.Common
{
    /// <summary>
    /// 协议前缀、临时目录、目录前缀和结果提示。
    /// </summary>
    internal static class StringTableThree
    {
        // 长度 8
        internal const string TextThree44 = "https://";
        // 长度 7
        internal const string TextThree45 = "http://";
        internal const string TextThree07 = "news58";
        internal const string TextThree08 = "qqhao";
        internal const string TextThree09 = "page/";
        internal const string TextThree10 = "css/";
        internal const string TextThree11 = "js/";
        internal const string TextThree12 = "img/";
        internal const string TextThree13 = "font/";
        internal const string TextThree14 = "flash/";
        internal const string TextThree15 = "file/";
        internal const string TextThree16 = "link/";
        internal const string TextThree24 = "Website";
        internal const string TextThree38 = "下载失败，请检查网址能否在浏览器中正常打开";
    }
}
