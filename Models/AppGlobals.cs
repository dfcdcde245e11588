using System;
using System.Collections.Generic;
using System.IO;
using Tool.Common;

namespace Tool.Models
{
    /// <summary>
    /// The one global state of the program: licence state, machine id, settings strings and the
    /// run-wide values the jobs share. Other names of it: Gv, AppState, GlobalFlags,
    /// GlobalSettings, Deh. A new install is unlicensed: A19 false, A10 0.
    /// </summary>
    static class AppGlobals
    {
        /// <summary>
        /// Keys decoded by KeyGenerator.All.
        /// </summary>
        internal static string A1 { get; set; }

        internal static string A2 { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        internal static string A7 { get; set; }

        /// <summary>
        /// 授权设置字符串（按下标读取）
        /// </summary>
        internal static string[] A8 { get; set; }

        /// <summary>
        /// 授权记录
        /// </summary>
        internal static List<KeyRecord> A9 { get; set; }

        /// <summary>
        /// 授权状态：LicenseChecker 通过后为 IntValues.ValueEight
        /// </summary>
        internal static int A10 { get; set; }

        /// <summary>
        /// 最后一次记录的时间（Ticks）
        /// </summary>
        internal static long A11 { get; set; }

        /// <summary>
        /// 离线
        /// </summary>
        internal static bool A15 { get; set; }

        /// <summary>
        /// 启动时开始的任务（主窗体的页面等它们结束后再读授权状态）
        /// </summary>
        internal static System.Threading.Tasks.Task[] A12 { get; set; } = new System.Threading.Tasks.Task[0];

        /// <summary>
        /// 本次下载的最大深度（下载页面开始前由 CrawlConfig.A9 设置）
        /// </summary>
        internal static int A13 { get; set; }

        /// <summary>
        /// 本次下载的最多页面（下载页面开始前由 CrawlConfig.A11 设置）
        /// </summary>
        internal static int A14 { get; set; }

        /// <summary>
        /// 已登录
        /// </summary>
        internal static bool A16 { get; set; }

        /// <summary>
        /// 已登录但未验证时下一步按钮的文字
        /// </summary>
        internal static string A18 { get; set; } = "请先升级";

        /// <summary>
        /// 授权等级
        /// </summary>
        internal static int A21 { get; set; }

        internal static int FilterDomain { get => A13; set => A13 = value; }

        internal static int FilterUrlExp { get => A14; set => A14 = value; }

        internal static int DepthOption { get => A13; set => A13 = value; }

        internal static int ItemOption { get => A14; set => A14 = value; }

        /// <summary>
        /// 试用结束时间
        /// </summary>
        internal static DateTime A17 { get; set; }

        /// <summary>
        /// 已授权
        /// </summary>
        internal static bool A19 { get; set; }

        /// <summary>
        /// 已保存的账号Id，没有时为空
        /// </summary>
        internal static Guid? A20 { get; set; }

        /// <summary>
        /// 本次采集的授权校验结果，未校验时为空
        /// </summary>
        internal static bool? A23 { get; set; }

        /// <summary>
        /// 已开启的功能（MemorySlot 的取值）
        /// </summary>
        internal static List<int> A24 { get; set; }

        /// <summary>
        /// 用响应头给出的文件名作为保存路径
        /// </summary>
        internal static bool UseHeaderFileName { get; set; }

        /// <summary>
        /// TextStripper 开启
        /// </summary>
        internal static bool E { get; set; }

        /// <summary>
        /// KeyGenerator.GenerateKey 保存的原始key
        /// </summary>
        internal static string[] ValueKeys { get; set; }

        #region AppState

        /// <summary>
        /// 程序数据目录，临时文件都在其下
        /// </summary>
        internal static string BaseFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 保存目录的根
        /// </summary>
        internal static string RootPath { get; set; }

        /// <summary>
        /// 请求的编码、Cookie 和 UserAgent，与 SharedState.RequestModel 是同一个
        /// </summary>
        internal static RequestSettings RequestModel { get => SharedState.RequestModel; set => SharedState.RequestModel = value; }

        internal static DateEntry CurrentDateEntry { get; set; }

        /// <summary>
        /// 图片大小（Kb）、宽度、高度的最小值和最大值，各两个值时才过滤
        /// </summary>
        internal static int[] SizesKb { get; set; } = new int[0];

        internal static int[] Widths { get; set; } = new int[0];

        internal static int[] Heights { get; set; } = new int[0];

        /// <summary>
        /// 图片扩展名
        /// </summary>
        internal static HashSet<string> PictureExtensions { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 文件扩展名
        /// </summary>
        internal static HashSet<string> FileTypeExtensions { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 文件名中不能用的字符
        /// </summary>
        internal static HashSet<char> InvalidFileNameChars { get; set; } = new HashSet<char>(Path.GetInvalidFileNameChars());

        /// <summary>
        /// 不保留原文件目录
        /// </summary>
        internal static bool DropOriginalFolders { get; set; }

        /// <summary>
        /// js 文件存放在根目录
        /// </summary>
        internal static bool JsInRootFolder { get; set; }

        internal static bool BaiduFilesInRoot { get; set; }

        internal static bool IsActive { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        internal static string AppVersion { get; set; } = typeof(AppGlobals).Assembly.GetName().Version.ToString();

        internal static string McId { get => A7; set => A7 = value; }

        internal static long Ticks { get => A11; set => A11 = value; }

        internal static string[] Secret { get => A8; set => A8 = value; }

        internal static List<KeyRecord> Kls { get => A9; set => A9 = value; }

        internal static bool IsAuthent => A19;

        internal static bool IsExpired => A15;

        #endregion

        #region GlobalFlags

        internal static string MachineSeed { get => A7; set => A7 = value; }

        internal static string[] Settings { get => A8; set => A8 = value; }

        internal static List<KeyRecord> KeyItems { get => A9; set => A9 = value; }

        internal static long LastTicks { get => A11; set => A11 = value; }

        internal static bool IsOffline { get => A15; set => A15 = value; }

        internal static DateTime ExpiryTime { get => A17; set => A17 = value; }

        internal static bool IsTrial { get => A19; set => A19 = value; }

        /// <summary>
        /// KeyGenerator 得到的第二个 key
        /// </summary>
        internal static string B { get => A2; set => A2 = value; }

        /// <summary>
        /// 只保留响应为脚本（FileCustomType 6）的脚本文件
        /// </summary>
        internal static bool OnlyScriptResponses { get; set; }

        /// <summary>
        /// 网页分析的并发数加倍（10 → 20）
        /// </summary>
        internal static bool IsExtended { get; set; }

        /// <summary>
        /// 同时运行的采集数
        /// </summary>
        internal static int ParallelCount { get; set; } = 1;

        /// <summary>
        /// 授权设置中解密出的配置值（ConfigValidator）
        /// </summary>
        internal static int ConfigValue { get; set; }

        /// <summary>
        /// 授权文件所在目录（AppSettings.DataFolderTrimmed）
        /// </summary>
        internal static string BaseDirectory { get; set; }

        /// <summary>
        /// 授权设置库（FileNames.A1）
        /// </summary>
        internal static string SettingsFilePath { get; set; }

        /// <summary>
        /// 授权记录库（FileNames.A2）
        /// </summary>
        internal static string KeyFilePath { get; set; }

        /// <summary>
        /// 授权设置库的密码，由机器码算出
        /// </summary>
        internal static string DbPassword { get; set; }

        #endregion
    }
}
