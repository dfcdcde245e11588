using System.Collections.Generic;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 一次下载任务的参数（主窗体的另名：CrawlRequest）。由 CrawlWorkflow.GetSetting 生成，
    /// SettingsApplier.ApplySettings 把它写入 AppSettings。
    /// </summary>
    internal class CrawlConfig
    {
        /// <summary>
        /// 起始网址
        /// </summary>
        public List<string> A1 { get; set; } = new List<string>();

        /// <summary>
        /// 下载的域名，| 分隔；为空时用起始网址的域名
        /// </summary>
        public string A2 { get; set; } = "";

        /// <summary>
        /// 排除的网址片段，| 分隔
        /// </summary>
        public string A3 { get; set; } = "";

        /// <summary>
        /// 网页编码（“与原站一致”时用首页的编码）
        /// </summary>
        public string A4 { get; set; } = "";

        /// <summary>
        /// Cookie
        /// </summary>
        public string A5 { get; set; } = "";

        /// <summary>
        /// UserAgent
        /// </summary>
        public string A6 { get; set; } = "";

        /// <summary>
        /// 下载站外的链接
        /// </summary>
        public bool A7 { get; set; }

        /// <summary>
        /// 排除的图片网址片段，| 分隔
        /// </summary>
        public string A8 { get; set; } = "";

        /// <summary>
        /// 最大深度
        /// </summary>
        public int A9 { get; set; }

        /// <summary>
        /// 只下载包含这些片段的网址，| 分隔
        /// </summary>
        public string A10 { get; set; } = "";

        /// <summary>
        /// 最多页面
        /// </summary>
        public int A11 { get; set; }

        /// <summary>
        /// 网页链接的选择器和属性（"标签[属性]"；HyperLinkParser 按 "iframe[src]" 识别 iframe）
        /// </summary>
        public List<SelectorRule> A12 { get; set; } = new List<SelectorRule>
        {
            new SelectorRule("a[href]", "href"),
            new SelectorRule("area[href]", "href"),
            new SelectorRule("iframe[src]", "src"),
            new SelectorRule("frame[src]", "src"),
        };

        /// <summary>
        /// 图片的选择器和属性
        /// </summary>
        public List<SelectorRule> A13 { get; set; } = new List<SelectorRule>
        {
            new SelectorRule("img[src]", "src"),
            new SelectorRule("input[src]", "src"),
            new SelectorRule("link[rel~=icon]", "href"),
        };

        /// <summary>
        /// 图片 srcset 的选择器和属性
        /// </summary>
        public List<SelectorRule> A14 { get; set; } = new List<SelectorRule>
        {
            new SelectorRule("img[srcset]", "srcset"),
            new SelectorRule("source[srcset]", "srcset"),
        };

        /// <summary>
        /// 脚本的选择器和属性
        /// </summary>
        public List<SelectorRule> A15 { get; set; } = new List<SelectorRule>
        {
            new SelectorRule("script[src]", "src"),
        };

        /// <summary>
        /// 排序方式与原站不同
        /// </summary>
        public bool A16 { get; set; }

        /// <summary>
        /// 压缩代码与原站不同
        /// </summary>
        public bool A17 { get; set; }

        /// <summary>
        /// 文件类型与原站不同
        /// </summary>
        public bool A17A { get; set; }

        public bool A18 { get; set; }

        /// <summary>
        /// 保存目录（完整路径），为空时用程序的 Website 目录
        /// </summary>
        public string A19 { get; set; } = "";

        public string A20 { get; set; } = "";

        public int A21 { get; set; }

        /// <summary>
        /// 网页文件的扩展名
        /// </summary>
        public string A22 { get; set; } = ".html";

        /// <summary>
        /// 当作文件下载的扩展名
        /// </summary>
        public string A23 { get; set; } = ".pdf|.doc|.docx|.xls|.xlsx|.ppt|.pptx|.txt|.zip|.rar|.7z|.gz|.apk|.exe|.mp3|.mp4";

        /// <summary>
        /// 不处理的链接前缀
        /// </summary>
        public string A25 { get; set; } = "javascript:|mailto:|tel:|#|data:|about:";

        /// <summary>
        /// 图片的扩展名
        /// </summary>
        public string A26 { get; set; } = ".jpg|.jpeg|.png|.gif|.bmp|.webp|.svg|.ico";

        /// <summary>
        /// 只预连接、不下载的 link rel 值
        /// </summary>
        public string A28 { get; set; } = "dns-prefetch|preconnect";

        /// <summary>
        /// 下载网页链接到的其它文件
        /// </summary>
        public bool A29 { get; set; }

        /// <summary>
        /// 下载模式
        /// </summary>
        public CrawlMode A30 { get; set; } = CrawlMode.A;

        /// <summary>
        /// 超时（秒）
        /// </summary>
        public int A31 { get; set; }

        /// <summary>
        /// 批量下载方式
        /// </summary>
        public string A34 { get; set; } = "";

        /// <summary>
        /// 图片宽度、高度（像素）和大小（Kb）的下限与上限
        /// </summary>
        public int A36 { get; set; }

        public int A37 { get; set; }

        public int A38 { get; set; }

        public int A39 { get; set; }

        public int A40 { get; set; }

        public int A41 { get; set; }

        /// <summary>
        /// 整站图片下载时也下载背景图片
        /// </summary>
        public bool A42 { get; set; }
    }

    /// <summary>
    /// 下载页面上填写的值，由 GetSetting 转成 CrawlConfig。
    /// </summary>
    internal class CrawlOptions
    {
        public List<string> Url { get; set; } = new List<string>();

        /// <summary>
        /// 导入网址的文件
        /// </summary>
        public string Fs { get; set; }

        public string Domain { get; set; } = "";

        public string IncludeUrl { get; set; } = "";

        public string ExpUrl { get; set; } = "";

        public int Depth { get; set; }

        public int Pn { get; set; }

        public bool Cds { get; set; }

        public bool St { get; set; }

        public bool Ft { get; set; }

        public string Cookie { get; set; } = "";

        /// <summary>
        /// 选中的 UserAgent 名称
        /// </summary>
        public string UserAgentSelected { get; set; }

        public string UserAgent { get; set; } = "";

        public string Encoding { get; set; } = "";

        public bool ToOutSite { get; set; }

        public bool IsDf { get; set; }

        public int To { get; set; }

        public string DirPath { get; set; } = "";

        public string Bat { get; set; } = "";

        public int WidthFrom { get; set; }

        public int WidthTo { get; set; }

        public int HeightFrom { get; set; }

        public int HeightTo { get; set; }

        public int SizeFrom { get; set; }

        public int SizeTo { get; set; }

        public bool Dbg { get; set; }

        /// <summary>
        /// 主窗体的调用形式：按菜单模式生成任务参数。
        /// </summary>
        internal CrawlConfig GetSetting(DownloadMode mode) => CrawlWorkflow.GetSetting(this, (CrawlMode)(int)mode);
    }
}
