namespace Tool.Common
{
    /// <summary>
    /// 主窗口、清理窗口和导入网址的文字及文件名。
    /// </summary>
    internal static class Ro
    {
        internal const string Bj = "提示";
        internal const string Lz = "程序已最小化到托盘，双击图标可恢复窗口";
        internal const string Cn = "确认退出";
        internal const string Vy = "正在下载，确定要退出吗？";
        internal const string Vq = "正在下载，请先停止后再切换";
        internal const string Kx = "日志";
        internal const string Np = "缓存";
        internal const string Nf = "设置";
        internal const string Tj = "网站";
        internal const string Tq = "清理失败，请关闭正在使用这些文件的程序后重试";
        // 相对 AppSettings.DataFolder
        internal const string Ui = "Logs/ErrorUrls.txt";
        internal const string Fv = "部分网址格式不正确，已写入文本文件";
        internal const string Fl = "错误网址文件写入失败";
        // 翻译记录库，相对 AppSettings.DataFolder
        internal const string Td = "Setting/Tsl.db";
    }
}
