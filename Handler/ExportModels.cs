using System;
using System.Runtime.InteropServices;

namespace Tool.Handler
{
    // 以“写法 + 网址”比较的键（PageFileSync 去重用），按两项的值比较。
    internal class LinkHrefKey<T1, T2> : Tuple<T1, T2>
    {
        /// <summary>
        /// Equality and hash code come from Tuple and compare the two values, so the same href and
        /// url make one dictionary entry.
        /// </summary>
        internal LinkHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    /// <summary>
    /// The key types for the other resource kinds below compare the same way as LinkHrefKey, by
    /// href and url.
    /// </summary>
    internal class ScriptHrefKey<T1, T2> : Tuple<T1, T2>
    {
        internal ScriptHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    internal class BgImageHrefKey<T1, T2> : Tuple<T1, T2>
    {
        internal BgImageHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    internal class PictureHrefKey<T1, T2> : Tuple<T1, T2>
    {
        internal PictureHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    internal class FontHrefKey<T1, T2> : Tuple<T1, T2>
    {
        internal FontHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    internal class FlashHrefKey<T1, T2> : Tuple<T1, T2>
    {
        internal FlashHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    internal class FileHrefKey<T1, T2> : Tuple<T1, T2>
    {
        internal FileHrefKey(T1 href, T2 url) : base(href, url) { }
    }

    /// <summary>
    /// 死链报告：一个页面及其中的死链接记录
    /// </summary>
    internal class GuidGroup<TKey, TLinks>
    {
        /// <summary>
        /// Both values are stored as given; null is accepted for either.
        /// </summary>
        internal GuidGroup(TKey pageGuid, TLinks links)
        {
            PageGuid = pageGuid;
            Links = links;
        }

        public TKey PageGuid { get; }

        public TLinks Links { get; }
    }

    /// <summary>
    /// 死链报告：页面网址及其中的死链接
    /// </summary>
    internal class UrlLinks<TUrl, TLinks>
    {
        internal UrlLinks(TUrl pageUrl, TLinks links)
        {
            PageUrl = pageUrl;
            Links = links;
        }

        public TUrl PageUrl { get; }

        public TLinks Links { get; }
    }

    /// <summary>
    /// 上传结果：A 是否成功，B 说明
    /// </summary>
    internal class Lr
    {
        public bool A { get; set; }

        public string B { get; set; }
    }

    /// <summary>
    /// 上传的附带数据：A 机器标识，B 授权设置的第一项
    /// </summary>
    internal class Ur
    {
        public string A { get; set; }

        public string B { get; set; }
    }
}
