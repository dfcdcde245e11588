/*
 * One record of download settings, keyed by its int _id through IRecord. Most properties start
 * with usable defaults from their initializers; the bool constructor with true then sets
 * MaxFileCount to 0 and MaxDepthLevel to 27. The short names in the second region fall into two
 * groups: some read and write a long-named property, so both names share one stored value, and the
 * rest are auto-properties with their own storage. ServerRoot starts from EncodedStrings.XzText,
 * which is decoded once and reused by later instances.
 */
using System;
using System.Collections.Generic;

namespace Tool.Models
{
    #region 配置类
    /// <summary>
    /// Implements IRecord only to carry the int _id key.
    /// </summary>
    class SiteSettings: IRecord
    {
        /// <summary>
        /// Leaves every initializer in place, e.g. MaxFileCount 500 and MaxDepthLevel 5.
        /// </summary>
        public SiteSettings() { }

        /// <summary>
        /// Initializers run before this body, so with true the two assignments overwrite 500 and 5;
        /// with false the object matches one from the parameterless constructor.
        /// </summary>
        public SiteSettings(bool b)
        {
            if (b)
            {
                MaxFileCount = 0;
                MaxDepthLevel = 27;
            }
        }

        /// <summary>
        /// The IRecord key; it starts at 0 and nothing in this class assigns it.
        /// </summary>
        public int _id { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Defaults here and below come from initializers; a property without one starts at false,
        /// 0 or null.
        /// </summary>
        public int MaxRetryCount { get; set; } = 3;

        public int MaxPageLimit { get; set; } = 500;

        public bool UseLocalCache { get; set; } = true;

        public bool KeepDirectoryTree { get; set; } = true;

        public bool FollowRedirects { get; set; } = true;

        public bool DownloadImages { get; set; } = true;

        /// <summary>
        /// A5 reads and writes this label, so changing either name changes both.
        /// </summary>
        public string SourceSiteLabel { get; set; } = "与原站一致";

        /// <summary>
        /// Also exposed as A6; it starts at 30.
        /// </summary>
        public int TimeoutSeconds { get; set; } = 30;

        /// <summary>
        /// UseProxy and UseAuth are separate flags; the proxy endpoint and login sit in ProxyHost,
        /// ProxyPort, ProxyUser and ProxyPassword, which M2 to M5 alias.
        /// </summary>
        public bool UseProxy { get; set; }
        public bool UseAuth { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyHost { get; set; }

        public string ProxyUser { get; set; }

        public string ProxyPassword { get; set; }

        public bool RewriteLinks { get; set; } = true;

        /// <summary>
        /// ThreadCount, ParallelFiles, RetryLevel, BatchSize and the four depth values below all
        /// start at 1.
        /// </summary>
        public int ThreadCount { get; set; } = 1;

        public int ParallelFiles { get; set; } = 1;

        public int RetryLevel { get; set; } = 1;

        /// <summary>
        /// ProxyType is the value behind M1 and starts at 0.
        /// </summary>
        public int ProxyType { get; set; }

        public int BatchSize { get; set; } = 1;

        public int CrawlDepth { get; set; } = 1;

        public int ScanDepth { get; set; } = 1;

        public int ImageDepth { get; set; } = 1;

        public int FileDepth { get; set; } = 1;

        /// <summary>
        /// No initializer, so CustomHeaders stays null until assigned; CustomHeaderCount is a
        /// separate number that this class does not keep equal to the list's Count.
        /// </summary>
        public List<CustomHeader> CustomHeaders { get; set; }

        public int CustomHeaderCount { get; set; }

        public string UserAgent { get; set; }

        public string Referer { get; set; }

        public string AcceptLanguage { get; set; }

        public string AcceptEncoding { get; set; }

        public string CookieText { get; set; }

        /// <summary>
        /// The six Scan flags start true, so a fresh object has every listed kind switched on until
        /// one is cleared.
        /// </summary>
        public bool ScanCss { get; set; } = true;

        public bool ScanJs { get; set; } = true;

        public bool ScanImages { get; set; } = true;

        public bool ScanFiles { get; set; } = true;

        public bool ScanPages { get; set; } = true;

        public bool ScanLinks { get; set; } = true;

        public int SaveMode { get; set; }

        public string SaveFolder { get; set; }

        public bool ShowProgress { get; set; } = true;

        public bool OverwriteFiles { get; set; }

        public bool SkipExisting { get; set; }

        public bool KeepTimestamps { get; set; }

        /// <summary>
        /// PreviewWidth 12, PreviewHeight 25, ColumnCount 3 and RowCount 5 are the starting numbers
        /// for these four values.
        /// </summary>
        public int PreviewWidth { get; set; } = 12;

        public int PreviewHeight { get; set; } = 25;

        public int ColumnCount { get; set; } = 3;

        public int RowCount { get; set; } = 5;

        public string OutputDirectory { get; set; }

        public string LogDirectory { get; set; }

        public int LogLevel { get; set; }

        public string NamingRule { get; set; }

        public int NameLength { get; set; }

        public string TemplateName { get; set; }

        public bool AllowCookies { get; set; } = true;

        public string StartUrl { get; set; }

        public bool ExcludeQueries { get; set; }

        public string IncludePattern { get; set; }

        public string ExcludePattern { get; set; }

        public string FilterPattern { get; set; }

        public bool UseRegexFilter { get; set; }

        /// <summary>
        /// IsCaseSensitive shares its value with B2.
        /// </summary>
        public bool IsCaseSensitive { get; set; }

        public string TitleSelector { get; set; }

        public string LinkSelector { get; set; }

        public string ImageSelector { get; set; }

        public string ScriptSelector { get; set; }

        public string StyleSelector { get; set; }

        public string ContentSelector { get; set; }

        public string FooterSelector { get; set; }

        public bool EncodeUrls { get; set; }

        public int EncodingIndex { get; set; }

        public string DefaultEncoding { get; set; }

        public string ProxyScheme { get; set; }

        public int ProxyTimeout { get; set; }

        public bool UseSsl { get; set; }

        /// <summary>
        /// MaxFileCount and MaxDepthLevel back N1 and N2; the bool constructor with true replaces
        /// these defaults with 0 and 27.
        /// </summary>
        public int MaxFileCount { get; set; } = 500;

        public int MaxDepthLevel { get; set; } = 5;

        public string GroupName { get; set; }

        public bool AllowScripts { get; set; } = true;

        public bool AllowIframes { get; set; } = true;

        public bool GroupEnabled { get; set; }

        public bool AllowForms { get; set; } = true;

        public bool AllowPopups { get; set; } = true;

        /// <summary>
        /// RequestInterval starts at 5 and RequestRetries at 12; MaxRetryCount near the top is a
        /// separate value starting at 3.
        /// </summary>
        public int RequestInterval { get; set; } = 5;

        public int RequestRetries { get; set; } = 12;

        public int LimitLevel { get; set; }

        public string HeaderPrefix { get; set; }

        public string HeaderSuffix { get; set; }

        public int HeaderIndex { get; set; }

        public bool HeaderEnabled { get; set; }

        public int HeaderLimit { get; set; }

        public string IdentityName { get; set; }

        public int MirrorMode { get; set; }

        public string MirrorHost { get; set; }

        public int MirrorPort { get; set; }

        public string MirrorPath { get; set; }

        public string MirrorAlias { get; set; }

        public bool MirrorSecure { get; set; }

        public bool MirrorCache { get; set; }

        public bool MirrorVerify { get; set; }

        public bool MirrorLog { get; set; }

        public bool OpenAfterSave { get; set; }

        public bool PrefixEnabled { get; set; }

        public string PrefixText { get; set; }

        public string QueryText { get; set; }

        public string QueryKey { get; set; }

        public int QueryIndex { get; set; }

        public bool RecycleOnFinish { get; set; }

        public string ReportTitle { get; set; }

        public bool ReportEnabled { get; set; }

        public Boolean ReportIncludeErrors { get; set; }

        public Boolean ReportIncludeSizes { get; set; }

        public Boolean ReportIncludeTimes { get; set; }

        public Boolean ReportIncludeLinks { get; set; }

        public Boolean ReportIncludeImages { get; set; }

        public Boolean ReportCompressed { get; set; }

        public string ReportHeader { get; set; }

        public string ReportFooter { get; set; }

        public bool ShowNotifications { get; set; }

        public bool PlaySound { get; set; }

        /// <summary>
        /// PauseMilliseconds starts at 5000.
        /// </summary>
        public int PauseMilliseconds { get; set; } = 5000;

        public string SoundFile { get; set; }

        public string IconFile { get; set; }

        /// <summary>
        /// Each of the six folder defaults lies under /static/ and begins and ends with a slash; T1
        /// to T6 read and write them in declaration order.
        /// </summary>
        public string JsFolder { get; set; } = "/static/js/";
        
        public string CssFolder { get; set; } = "/static/css/";

        public string ImageFolder { get; set; } = "/static/image/";

        public string PictureFolder { get; set; } = "/static/picture/";

        public string FontFolder { get; set; } = "/static/font/";

        public string FileFolder { get; set; } = "/static/file/";

        public bool UpdateCheck { get; set; }

        /// <summary>
        /// Each new instance reads EncodedStrings.XzText; the first read decodes and stores it,
        /// later reads return the stored string, so every instance starts with the same ServerRoot.
        /// </summary>
        public string ServerRoot { get; set; } = EncodedStrings.XzText;

        #region 短名（各设置页与处理类读写的名字）

        // 与上面的属性是同一个值的短名
        public bool B2 { get => IsCaseSensitive; set => IsCaseSensitive = value; }

        /// <summary>
        /// M1 to M5 map to ProxyType, ProxyHost, ProxyPort, ProxyUser and ProxyPassword; setting M3
        /// to 8080 makes ProxyPort read 8080.
        /// </summary>
        public int M1 { get => ProxyType; set => ProxyType = value; }

        public string M2 { get => ProxyHost; set => ProxyHost = value; }

        public int M3 { get => ProxyPort; set => ProxyPort = value; }

        public string M4 { get => ProxyUser; set => ProxyUser = value; }

        public string M5 { get => ProxyPassword; set => ProxyPassword = value; }

        /// <summary>
        /// 限速（Kb），0 为不限速
        /// </summary>
        public int N1 { get => MaxFileCount; set => MaxFileCount = value; }

        /// <summary>
        /// 最大层级
        /// </summary>
        public int N2 { get => MaxDepthLevel; set => MaxDepthLevel = value; }

        /// <summary>
        /// T1 to T6 alias JsFolder, CssFolder, ImageFolder, PictureFolder, FontFolder and
        /// FileFolder, so T3 starts as /static/image/.
        /// </summary>
        public string T1 { get => JsFolder; set => JsFolder = value; }

        public string T2 { get => CssFolder; set => CssFolder = value; }

        public string T3 { get => ImageFolder; set => ImageFolder = value; }

        public string T4 { get => PictureFolder; set => PictureFolder = value; }

        public string T5 { get => FontFolder; set => FontFolder = value; }

        public string T6 { get => FileFolder; set => FileFolder = value; }

        /// <summary>
        /// 下载界面的默认值（DefaultValueLoader.Load 填入，配置选项“系统设置”页编辑）：层级、最多页面、页面结构压缩、
        /// 文件按类型保存、编码、超时秒数、下载外站链接、下载文件、本地目录
        /// </summary>
        public int A1 { get => CrawlDepth; set => CrawlDepth = value; }

        /// <summary>
        /// A2 shares MaxPageLimit, so it starts at 500.
        /// </summary>
        public int A2 { get => MaxPageLimit; set => MaxPageLimit = value; }

        /// <summary>
        /// A3 and A4 have their own storage and start false; they alias no long-named property.
        /// </summary>
        public bool A3 { get; set; }

        public bool A4 { get; set; }

        /// <summary>
        /// Starts as the SourceSiteLabel default text; writing A5 replaces SourceSiteLabel too.
        /// </summary>
        public string A5 { get => SourceSiteLabel; set => SourceSiteLabel = value; }

        /// <summary>
        /// Shares TimeoutSeconds, so A6 starts at 30.
        /// </summary>
        public int A6 { get => TimeoutSeconds; set => TimeoutSeconds = value; }

        /// <summary>
        /// A7 and A8 are standalone flags that start false.
        /// </summary>
        public bool A7 { get; set; }

        public bool A8 { get; set; }

        /// <summary>
        /// A10 shares SaveFolder, which has no initializer and so starts null.
        /// </summary>
        public string A10 { get => SaveFolder; set => SaveFolder = value; }

        /// <summary>
        /// 错误链接的处理：页面、js、css、图片、其它、字体。0 替换为本地文件，1 保留原链接（或 "/"）
        /// </summary>
        public int A9 { get; set; } = 1;

        /// <summary>
        /// A14 to A18 each start at 1, like A9, so a fresh object holds 1 for all six categories.
        /// </summary>
        public int A14 { get; set; } = 1;

        public int A15 { get; set; } = 1;

        public int A16 { get; set; } = 1;

        public int A17 { get; set; } = 1;

        public int A18 { get; set; } = 1;

        /// <summary>
        /// 网址替换，每行 "原网址|新网址"
        /// </summary>
        public string A11 { get; set; }

        /// <summary>
        /// 请求头，每行 "名称: 值"
        /// </summary>
        public string A12 { get; set; }

        /// <summary>
        /// 下载页自动填写域名范围时取主域名（包含子域名），否则取网址的主机名
        /// </summary>
        public bool A13 { get; set; }

        /// <summary>
        /// 链接按原路径写，不改为相对路径
        /// </summary>
        public bool B1 { get; set; }

        /// <summary>
        /// 识别链接：超链接、脚本、样式、图片、文件，各为方式（0 关，1 默认关键字，2 自定义）与自定义内容（"|" 分隔）
        /// </summary>
        public int C2 { get; set; }

        /// <summary>
        /// Taken in pairs with C2, C4, C6, C8 and C10, the strings C3 to C11 hold the custom text;
        /// the ints start at 0 and the strings at null.
        /// </summary>
        public string C3 { get; set; }

        public int C4 { get; set; }

        public string C5 { get; set; }

        public int C6 { get; set; }

        public string C7 { get; set; }

        public int C8 { get; set; }

        public string C9 { get; set; }

        public int C10 { get; set; }

        public string C11 { get; set; }

        /// <summary>
        /// 保护词文件、插入词文件、插入个数方式
        /// </summary>
        public string D1 { get; set; }

        /// <summary>
        /// D2 and D3 complete the D1 trio; D2 starts null and D3 at 0.
        /// </summary>
        public string D2 { get; set; }

        public int D3 { get; set; }

        /// <summary>
        /// 插入短语：短语文件、间隔最小值、最大值、个数方式
        /// </summary>
        public string D20 { get; set; }

        /// <summary>
        /// D21 to D23 start at 0 and D20 starts null.
        /// </summary>
        public int D21 { get; set; }

        public int D22 { get; set; }

        public int D23 { get; set; }

        /// <summary>
        /// 随机短语：短语文件、概率（十分之几）、插入次数
        /// </summary>
        public string D30 { get; set; }

        /// <summary>
        /// D31 counts tenths, so 3 stands for 3/10; D31 and D32 both start at 0.
        /// </summary>
        public int D31 { get; set; }

        public int D32 { get; set; }

        /// <summary>
        /// 关键字替换，每行 "原文|新文"
        /// </summary>
        public string E1 { get; set; }

        /// <summary>
        /// 替换 Title、Keywords、Description，E24 为按 Unicode 转义写入
        /// </summary>
        public bool E20 { get; set; }

        /// <summary>
        /// E21 to E23 hold the three replacement texts in the order listed on E20, and E24 switches
        /// the escaped form.
        /// </summary>
        public string E21 { get; set; }

        public string E22 { get; set; }

        public string E23 { get; set; }

        public bool E24 { get; set; }

        /// <summary>
        /// 替换页面代码
        /// </summary>
        public bool E30 { get; set; }

        /// <summary>
        /// E31 to E37 are seven text settings under the E30 switch; all start null.
        /// </summary>
        public string E31 { get; set; }

        public string E32 { get; set; }

        public string E33 { get; set; }

        public string E34 { get; set; }

        public string E35 { get; set; }

        public string E36 { get; set; }

        public string E37 { get; set; }

        /// <summary>
        /// canonical 标签：开启、页面范围（IndexPageMode）、域名
        /// </summary>
        public bool E40 { get; set; }

        /// <summary>
        /// Holds an IndexPageMode as int, where 0 is ExceptIndexPages and 1 is AllPages, so the
        /// starting 0 selects only the non-index pages.
        /// </summary>
        public int E41 { get; set; }

        public string E42 { get; set; }

        /// <summary>
        /// 随机词：词文件、个数、加空格
        /// </summary>
        public string F1 { get; set; }

        /// <summary>
        /// F2 starts at 0 and F3 false.
        /// </summary>
        public int F2 { get; set; }

        public bool F3 { get; set; }

        /// <summary>
        /// 删除的内容（每行一个正则）
        /// </summary>
        public string G1 { get; set; }

        /// <summary>
        /// 删除 head 中的注释等标签、link 标签、meta 标签、脚本
        /// </summary>
        public bool G2 { get; set; }

        /// <summary>
        /// G2 to G7 are six independent switches that all start false.
        /// </summary>
        public bool G3 { get; set; }

        public bool G4 { get; set; }

        public bool G5 { get; set; }

        public bool G6 { get; set; }

        public bool G7 { get; set; }

        /// <summary>
        /// 完成后打开的文件
        /// </summary>
        public string I1 { get; set; }

        /// <summary>
        /// J1 starts at 0 and J3 to J8 start false; J2, declared further down, holds the excluded
        /// extensions.
        /// </summary>
        public int J1 { get; set; }

        public bool J3 { get; set; }

        public bool J4 { get; set; }

        public bool J5 { get; set; }

        public bool J6 { get; set; }

        public bool J7 { get; set; }

        public bool J8 { get; set; }

        /// <summary>
        /// ARCHIVE.ORG：只取最新版本按原站路径保存、页面结构与原站一致、主域名与二级域名相同
        /// </summary>
        public bool K2 { get; set; }

        /// <summary>
        /// K3 and K4 are the second and third switches listed on K2.
        /// </summary>
        public bool K3 { get; set; }

        public bool K4 { get; set; }

        /// <summary>
        /// 代理用于页面、资源内容、资源原始数据、其它请求
        /// </summary>
        public bool M6 { get; set; }

        /// <summary>
        /// M6 to M9 are four separate switches, one per request kind listed on M6, all starting
        /// false.
        /// </summary>
        public bool M7 { get; set; }

        public bool M8 { get; set; }

        public bool M9 { get; set; }

        /// <summary>
        /// 断点续下
        /// </summary>
        public bool O1 { get; set; }

        /// <summary>
        /// 去掉域名：下载网址的域名、其它域名（每行一个）
        /// </summary>
        public bool P1 { get; set; }

        /// <summary>
        /// P2 holds the other domains, one per line, for the P1 switch; it starts null.
        /// </summary>
        public string P2 { get; set; }

        /// <summary>
        /// 敏感词文件、替代词文件、个数方式
        /// </summary>
        public string Q1 { get; set; }

        /// <summary>
        /// Q2 and Q3 complete the Q1 trio; Q3 starts at 0.
        /// </summary>
        public string Q2 { get; set; }

        public int Q3 { get; set; }

        /// <summary>
        /// 随机 id/class：开启、选择器（"|" 分隔）、加 id、加 class、名字长度最小值、最大值
        /// </summary>
        public bool R1 { get; set; }

        /// <summary>
        /// R2 splits on '|', so 'div.a|#b' gives two selectors; R5 and R6 are the length bounds and
        /// both start at 0.
        /// </summary>
        public string R2 { get; set; }

        public bool R3 { get; set; }

        public bool R4 { get; set; }

        public int R5 { get; set; }

        public int R6 { get; set; }

        /// <summary>
        /// 关键字链接：开启、关键字（每行一个）、链接
        /// </summary>
        public bool R7 { get; set; }

        /// <summary>
        /// R8 takes one keyword per line and R9 the link; both start null.
        /// </summary>
        public string R8 { get; set; }

        public string R9 { get; set; }

        /// <summary>
        /// 图片属性：开启与三个属性
        /// </summary>
        public bool R10 { get; set; }

        /// <summary>
        /// R11 to R13 are the three attribute switches that sit under R10.
        /// </summary>
        public bool R11 { get; set; }

        public bool R12 { get; set; }

        public bool R13 { get; set; }

        /// <summary>
        /// 导出文件清单、导出首页内容、首页内容、每个清单的文件数、域名
        /// </summary>
        public bool S1 { get; set; }

        /// <summary>
        /// S3 is the home page content text and S5 the domain, both starting null.
        /// </summary>
        public bool S2 { get; set; }

        public string S3 { get; set; }

        /// <summary>
        /// S4 starts at 5000.
        /// </summary>
        public int S4 { get; set; } = 5000;

        public string S5 { get; set; }

        /// <summary>
        /// 修改文件md5值
        /// </summary>
        public bool U1 { get; set; }

        /// <summary>
        /// 首页文件名改为 index.html
        /// </summary>
        public bool B3 { get; set; }

        /// <summary>
        /// 状态代码：4xx、5xx 以外另外视为错误的 HTTP 状态代码，以 | 分隔（AllowedIdSet.Si 读）
        /// </summary>
        public string B4 { get; set; }

        /// <summary>
        /// 标签链接：自定义的选择器（TagLinkRule.C2 种类，TagLinkRule.C3 为“选择器:属性”）
        /// </summary>
        public List<TagLinkRule> C1 { get; set; } = new List<TagLinkRule>();

        /// <summary>
        /// 英中翻译：H1 接口 appid，H2 密钥，H3 速度（1 慢 2 中 3 快），H4 启用，H5 方向（TranslationDirection）
        /// </summary>
        public string H1 { get; set; }

        /// <summary>
        /// H2 pairs with the appid in H1; H3 starts at 1, the slow setting, and H5 at 0, which is
        /// TranslationDirection.EnToZh.
        /// </summary>
        public string H2 { get; set; }

        public int H3 { get; set; } = 1;

        public bool H4 { get; set; }

        public int H5 { get; set; }

        /// <summary>
        /// 排除文件：不下载的扩展名，以 | 分隔
        /// </summary>
        public string J2 { get; set; }

        /// <summary>
        /// 压缩网页：0 不压缩，1 首层压缩，2 全部压缩，3 首层压缩（保留样式代码），4 全部压缩（保留样式代码）
        /// </summary>
        public int L1 { get; set; }

        /// <summary>
        /// 干扰字符：V1 按词库插入，V2 插入控制字符，V3-V4、V5-V6 为间隔，V7-V8 为个数，V9 只插入 \0
        /// </summary>
        public bool V1 { get; set; }

        /// <summary>
        /// V3 with V4 and V5 with V6 are the two interval pairs, V7 with V8 the count pair; all six
        /// start at 0.
        /// </summary>
        public bool V2 { get; set; }

        public int V3 { get; set; }

        public int V4 { get; set; }

        public int V5 { get; set; }

        public int V6 { get; set; }

        public int V7 { get; set; }

        public int V8 { get; set; }

        public bool V9 { get; set; }

        #endregion
    }
    #endregion
}
