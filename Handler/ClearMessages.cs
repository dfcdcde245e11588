namespace Tool.Handler
{
    /// <summary>
    /// 采集过程的提示文字、临时文件名，以及授权状态检查按名称读写的类型和字段名
    /// （CmsGateway.A/B 的参数：程序集、类型全名、静态属性名）。
    /// </summary>
    internal static class ClearMessages
    {
        // 程序集名
        internal const string Zz = "Tool";
        // 全局状态类
        internal const string Bi = "Tool.Models.AppGlobals";
        // 授权状态
        internal const string Dc = "A10";
        // 授权设置字符串
        internal const string Ac = "A8";
        // 授权记录
        internal const string Vf = "A9";
        // 机器码
        internal const string Cw = "A7";
        // 已授权
        internal const string Tq = "A19";
        // 本次运行状态类
        internal const string Nv = "Tool.Handler.RunState";
        // 检查结果
        internal const string Ie = "A1";
        internal const string Ro = "A4";
        // 检查结果：已授权
        internal const string Sk = "registered";
        // 检查结果：未授权
        internal const string Ka = "unregistered";
        // {0} 为 AppSettings.SaveRoot
        internal const string Al = "{0}Setting/KaMi.db";
        // {0} 为 AppSettings.SaveRoot
        internal const string Vv = "{0}Setting/Session.db";
        // {0} 为 AppSettings.SaveRoot
        internal const string Gv = "{0}Setting/Session.db";
        // LiteDB 集合名
        internal const string Ew = "Snm";
        // 接在 SaveRoot + TempSaveDir 之后，保存首页编码
        internal const string EncodingFile = "/Encoding.txt";
        /// <summary>
        /// {0} is the seconds waited so far.
        /// </summary>
        internal const string WaitingForTask = "正在等待上一个任务结束，已等待 {0} 秒";
        internal const string SkippingExisting = "正在跳过已存在的文件...";
        // 试用版跳过的脚本网址片段
        internal const string En = ".min.js";
        internal const string SyncingStyleSheetLinks = "正在同步样式表链接";
        internal const string BuildingDictionary = "正在生成数据字典...";
        internal const string LoadingDownloaded = "正在加载已下载的数据";
    }
}
