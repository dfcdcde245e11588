using System;
using System.Collections.Generic;
using System.IO;
using Tool.Models;

namespace Tool.Common
{
    /// <summary>
    /// 程序的数据目录和本次抓取用到的设置。
    /// </summary>
    internal static class AppSettings
    {
        /// <summary>
        /// 数据目录（程序所在目录），以目录分隔符结尾；Logs、Cache、Setting、Website 都在其下。
        /// </summary>
        internal static string DataFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;

        /// <summary>
        /// 与 DataFolder 相同，但不以分隔符结尾。
        /// </summary>
        internal static string DataFolderTrimmed => DataFolder.TrimEnd('\\', '/');

        /// <summary>
        /// 包含词：不为空时，只保留含其中一个词的链接
        /// </summary>
        internal static List<string> A2 { get; set; } = new List<string>();

        /// <summary>
        /// 图片排除词：含其中一个词的图片地址被跳过
        /// </summary>
        internal static List<string> ImageExcludeWords { get; set; } = new List<string>();

        /// <summary>
        /// 排除词：含其中一个词的链接被跳过
        /// </summary>
        internal static List<string> ExcludeWords { get; set; } = new List<string>();

        /// <summary>
        /// 以其中任一前缀开头的链接值不解析
        /// </summary>
        internal static List<string> UnparsedPrefixes { get; set; } = new List<string>();

        /// <summary>
        /// 预加载的 rel 值：link 的 rel 属于其中之一时记为 IsPreFile
        /// </summary>
        internal static HashSet<string> PreloadRels { get; set; } = new HashSet<string>();

        /// <summary>
        /// 超链接的选择器和属性，如 a[href] 和 href
        /// </summary>
        internal static List<SelectorRule> LinkSelectors { get; set; } = new List<SelectorRule>();

        /// <summary>
        /// 图片的选择器和属性
        /// </summary>
        internal static List<SelectorRule> ImageSelectors { get; set; } = new List<SelectorRule>();

        /// <summary>
        /// 图片 srcset 的选择器和属性
        /// </summary>
        internal static List<SelectorRule> SrcsetSelectors { get; set; } = new List<SelectorRule>();

        /// <summary>
        /// 脚本的选择器和属性
        /// </summary>
        internal static List<SelectorRule> ScriptSelectors { get; set; } = new List<SelectorRule>();

        #region SettingsApplier 按 CrawlConfig 设置的值

        /// <summary>
        /// 临时目录和数据库所在的根，与 DataFolder 相同
        /// </summary>
        internal static string SaveRoot { get => DataFolder; set => DataFolder = value; }

        /// <summary>
        /// 本次下载的模式
        /// </summary>
        internal static CrawlMode CurrentMode { get; set; } = CrawlMode.A;

        /// <summary>
        /// 下载站外的链接
        /// </summary>
        internal static bool DownloadExternalLinks { get; set; }

        /// <summary>
        /// 最多页面
        /// </summary>
        internal static int MaxPages { get; set; }

        /// <summary>
        /// 下载的域名；为空时用起始网址的域名
        /// </summary>
        internal static List<string> Domains { get; set; } = new List<string>();

        /// <summary>
        /// 网页编码（“与原站一致”时用首页的编码）
        /// </summary>
        internal static string PageEncoding { get; set; } = "";

        /// <summary>
        /// Cookie
        /// </summary>
        internal static string B2 { get; set; } = "";

        internal static List<string> C2 { get; set; } = new List<string>();

        /// <summary>
        /// UserAgent
        /// </summary>
        internal static string C3 { get; set; } = "";

        internal static int C4 { get; set; }

        /// <summary>
        /// 网页文件的扩展名
        /// </summary>
        internal static string PageExtension { get; set; } = ".html";

        /// <summary>
        /// 排序方式与原站不同
        /// </summary>
        internal static bool D1 { get; set; }

        /// <summary>
        /// 压缩代码与原站不同
        /// </summary>
        internal static bool D2 { get; set; }

        /// <summary>
        /// 文件结构与原站不同（批量文件下载的“文件结构”）：即 UrlHelper.GetFileNameAndPath 读取的 AppGlobals.DropOriginalFolders（不保留原文件目录）
        /// </summary>
        internal static bool D2A { get => AppGlobals.DropOriginalFolders; set => AppGlobals.DropOriginalFolders = value; }

        internal static bool D3 { get; set; }

        /// <summary>
        /// 保存目录（完整路径），即 AppGlobals.RootPath
        /// </summary>
        internal static string SaveFolder { get => AppGlobals.RootPath; set => AppGlobals.RootPath = value; }

        /// <summary>
        /// 当作文件下载的扩展名
        /// </summary>
        internal static HashSet<string> DocumentExtensions { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 图片的扩展名
        /// </summary>
        internal static HashSet<string> ImageExtensions { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 程序版本，随同步、日志和注册请求发送
        /// </summary>
        internal static string E2 { get; set; } = typeof(AppSettings).Assembly.GetName().Version.ToString();

        /// <summary>
        /// 最大深度
        /// </summary>
        internal static int MaxDepth { get; set; }

        /// <summary>
        /// 网址中没有文件名时的默认文件名：网页、脚本、样式、图片、背景图片、字体、Flash、其它文件
        /// </summary>
        internal static string DefaultPageName { get; set; } = "index";

        internal static string DefaultScriptName { get; set; } = "script";

        internal static string DefaultStyleName { get; set; } = "style";

        internal static string DefaultImageName { get; set; } = "image";

        internal static string DefaultBackgroundImageName { get; set; } = "bgimage";

        internal static string DefaultFontName { get; set; } = "font";

        internal static string DefaultFlashName { get; set; } = "flash";

        internal static string DefaultFileName { get; set; } = "file";

        /// <summary>
        /// 超时（秒）
        /// </summary>
        internal static int TimeoutSeconds { get; set; }

        /// <summary>
        /// 图片宽度、高度（像素）和大小（Kb）的下限与上限，即 WebResourceHelper.Img 读取的 AppGlobals.Widths、Heights、SizesKb
        /// </summary>
        internal static int[] G14 { get => AppGlobals.Widths; set => AppGlobals.Widths = value; }

        internal static int[] G15 { get => AppGlobals.Heights; set => AppGlobals.Heights = value; }

        internal static int[] G16 { get => AppGlobals.SizesKb; set => AppGlobals.SizesKb = value; }

        /// <summary>
        /// 整站图片下载时也下载背景图片
        /// </summary>
        internal static bool DownloadBackgroundImages { get; set; }

        /// <summary>
        /// 同步服务返回的客户端标记，随日志发送
        /// </summary>
        internal static string G18 { get; set; }

        /// <summary>
        /// 下载网页链接到的其它文件
        /// </summary>
        internal static bool IncludeCustomFiles { get; set; }

        /// <summary>
        /// 用户停止了下载
        /// </summary>
        internal static bool IsStopped { get; set; }

        /// <summary>
        /// 主窗体设置的停止标志，与 IsStopped 相同
        /// </summary>
        internal static bool E1 { get => IsStopped; set => IsStopped = value; }

        #endregion
    }
}
