using System.Collections.Generic;
using System.Linq;
using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 删除代码（MarkupStripper）：A 处理网页，B 设定是否启用。
    /// </summary>
    internal static class Dcd
    {
        internal static string A(string html) => MarkupStripper.Strip(html);

        internal static void B(bool c) => MarkupStripper.SetEnabled(c);
    }

    /// <summary>
    /// 排除文件（ExtensionFilter）：LoadExtensions 读入扩展名（SiteSettings.J2，以 | 分隔），
    /// RemoveExcluded 去掉扩展名在其中的网址，其余按原顺序返回。
    /// </summary>
    internal static class FileExclusion
    {
        internal static void LoadExtensions(string a) => ExtensionFilter.LoadExtensions(a);

        internal static List<ResourceRecord> RemoveExcluded(List<ResourceRecord> rs)
        {
            // ToDictionary throws if two records give equal keys. The lookup on the next line
            // requires FilterExtensions to return keys that equal those in the map.
            var map = rs.ToDictionary(p => new HttpResponseModel { ObjectUrl = p.ObjectUrl, ContentType = p.ContentType }, p => p);
            return ExtensionFilter.FilterExtensions(map.Keys.ToList()).Select(p => map[p]).ToList();
        }
    }

    /// <summary>
    /// 干扰字符（NoiseInjector）：Configure 由设置（V1-V9）生成，Apply 在网页文字中插入。未授权时不处理。
    /// </summary>
    internal static class NoiseStep
    {
        private static NoiseInjector Injector { get; set; }

        /// <summary>
        /// The injector is cleared first. A run that is unauthorized, or that has both V1 and V2
        /// off, then keeps no injector from an earlier configuration.
        /// </summary>
        internal static void Configure(SiteSettings c)
        {
            Injector = null;
            if (!AppGlobals.A19 || c == null || (!c.V1 && !c.V2))
            {
                return;
            }
            Injector = new NoiseInjector(new NoiseSettings { Pin = c.V1, Char = c.V2, P1 = c.V3, P2 = c.V4, C1 = c.V5, C2 = c.V6, C3 = c.V7, C4 = c.V8, Ct = c.V9 });
        }

        internal static string Apply(string s)
        {
            // Text that is empty or whitespace only is returned unchanged.
            if (Injector == null || !Injector.HasNoise || s.IsWhiteSpace())
            {
                return s;
            }
            return Injector.InjectNoise(s);
        }
    }

    /// <summary>
    /// 脚本文件的最后处理：删除代码中选了删除脚本（MarkupStripper，G5）时，保存的脚本文件清空。
    /// </summary>
    internal static class ContentPostProcessor
    {
        /// <summary>
        /// Returns an empty string, not null, when scripts are stripped.
        /// </summary>
        internal static string EmptyIfScriptsStripped(string s) => MarkupStripper.ShouldStripScripts() ? "" : s;
    }

    /// <summary>
    /// 页面链接替换用的脚本文字。
    /// </summary>
    internal static class Ff
    {
        /// <summary>
        /// 站外网址改为在新窗口打开，后接 "('网址');"
        /// </summary>
        internal static string OpenInNewWindow() => "javascript:window.open";

        /// <summary>
        /// 授权校验未通过时，站内链接换成的空链接
        /// </summary>
        internal static string A3() => "javascript:void(0);";
    }
}
