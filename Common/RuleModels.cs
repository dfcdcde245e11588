using System;
using System.Collections.Generic;

namespace Tool.Common
{
    /// <summary>
    /// 页面资源开关：A0 链接数，A1 背景图片，A2 样式，A3 脚本，A4 字体，A5、A6 其它。
    /// </summary>
    internal class NodeSettings
    {
        public int A0 { get; set; }

        public bool A1 { get; set; }

        public bool A2 { get; set; }

        public bool A3 { get; set; }

        public bool A4 { get; set; }

        public bool A5 { get; set; }

        public bool A6 { get; set; }

        /// <summary>图片（与背景图片同一开关 A1）</summary>
        public bool IsPi => A1;

        /// <summary>任一资源开关打开时才分析网页</summary>
        public bool IsDf => A1 || A2 || A3 || A4 || A5 || A6;
    }

    /// <summary>
    /// 资源类型开关
    /// </summary>
    internal class ResourceOptions
    {
        public bool BgImg { get; set; }

        public bool Font { get; set; }

        public bool Link { get; set; }
    }

    /// <summary>
    /// 干扰字符：Pin 按词库替换，Char 插入控制字符；P1-P2、C1-C2 为间隔，C3-C4 为个数，Ct 只插入 \0。
    /// </summary>
    internal class NoiseSettings
    {
        public bool Pin { get; set; }

        public bool Char { get; set; }

        public int P1 { get; set; }

        public int P2 { get; set; }

        public int C1 { get; set; }

        public int C2 { get; set; }

        public int C3 { get; set; }

        public int C4 { get; set; }

        public bool Ct { get; set; }
    }

    /// <summary>
    /// 随机 class：A 选择器，B 方式（1 id、2 class、3 随机其一），C-D 名字长度范围，E 随机数。
    /// </summary>
    internal class ClassRules
    {
        public List<string> A { get; set; }

        public int B { get; set; }

        public int C { get; set; }

        public int D { get; set; }

        public Random E { get; set; }
    }

    /// <summary>
    /// 网址与代替它的占位符
    /// </summary>
    internal class UrlMapEntry
    {
        public string A { get; set; }

        public string B { get; set; }
    }

    /// <summary>
    /// 一批网址
    /// </summary>
    internal class UrlBatch
    {
        public List<string> Urls { get; set; }
    }

    /// <summary>
    /// 响应的网址和内容类型
    /// </summary>
    internal class HttpResponseModel
    {
        public string ObjectUrl { get; set; }

        public string ContentType { get; set; }
    }
}
