namespace Tool.Handler
{
    /// <summary>
    /// 授权后额外识别的图片延迟加载属性（选择器，属性）。
    /// </summary>
    internal static class Vms
    {
        /// <summary>
        /// The element name comes first, then the three attribute names read on it.
        /// </summary>
        internal const string Ww = "img";
        internal const string Vu = "data-src";
        internal const string Ja = "data-original";
        internal const string Dt = "data-lazy-src";
    }
}
