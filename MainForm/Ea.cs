namespace Tool.MainForm
{
    /// <summary>
    /// 日志目录名和下载页面的提示文字。
    /// </summary>
    internal static class Ea
    {
        // AppSettings.DataFolder 下的日志目录
        internal const string Ft = "Logs";
        // 各行以 | 分隔，与 BatchModeTexts 的三个选项对应
        internal const string Eh = "合并下载：所有网址作为一批下载|按域名分组：同一域名的网址作为一批下载|逐个下载：每个网址单独下载";
        internal const string Pp = "试用版限制：最多处理前 2 个网址";
    }
}
