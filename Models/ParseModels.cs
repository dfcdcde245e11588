using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using ExCSS;

namespace Tool.Models
{
    /// <summary>
    /// 解析一个网页时的公共参数。相对地址按 BaseUrl（base 标签）解析，
    /// 没有 base 标签时按 ResUri。
    /// </summary>
    class HtmlParseContext
    {
        public HtmlDocument Doc { get; set; }

        public string Html { get; set; }

        /// <summary>
        /// 网页的 Guid
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// 网页的网址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 解析相对地址用的网址
        /// </summary>
        public Uri ResUri { get; set; }

        /// <summary>
        /// base 标签给出的网址，没有时为空
        /// </summary>
        public Uri BaseUrl { get; set; }
    }

    /// <summary>
    /// 选择器和要读取的属性，如 img[src] 和 src。
    /// </summary>
    class SelectorRule
    {
        public SelectorRule(string selector, string attribute)
        {
            Selector = selector;
            Attribute = attribute;
        }

        public string Selector { get; set; }

        public string Attribute { get; set; }
    }

    /// <summary>
    /// 解析一个样式表时的公共参数。相对地址按 Uri 解析。
    /// </summary>
    class StyleSheetContext
    {
        public Stylesheet Doc { get; set; }

        /// <summary>
        /// 样式表所在网页或样式表文件的 Guid
        /// </summary>
        public Guid Guid { get; set; }

        public string Url { get; set; }

        public Uri Uri { get; set; }
    }

    /// <summary>
    /// 脚本中找到的链接，按类型分开。
    /// </summary>
    class ParseBuckets
    {
        public List<PageLink3> Js { get; set; } = new List<PageLink3>();

        public List<PageLink3> Picture { get; set; } = new List<PageLink3>();

        public List<PageLink3> Css { get; set; } = new List<PageLink3>();

        public List<PageLink3> Page { get; set; } = new List<PageLink3>();
    }

    /// <summary>
    /// 从一个脚本的文字中找到的原链接，按类型分开。
    /// </summary>
    class ScriptLinkTexts
    {
        public List<string> Js { get; set; } = new List<string>();

        public List<string> Picture { get; set; } = new List<string>();

        public List<string> Css { get; set; } = new List<string>();

        public List<string> Page { get; set; } = new List<string>();
    }
}
