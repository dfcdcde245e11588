namespace Tool.Common
{
    /// <summary>
    /// 采集来源；AppState.CurrentDateEntry 未设置时（0）为普通网站。
    /// </summary>
    internal enum DateEntry
    {
        E = 1,

        News = 2,

        Obj = 3,

        News58 = 4,

        NewsQqHao = 5,

        HtmlPromulgate = 6,

        HtmlPromulgateTm = 7,

        Baidu = 8,
    }
}
