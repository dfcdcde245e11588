namespace Tool.MainForm
{
    /// <summary>
    /// 试用版的提示文字。
    /// </summary>
    internal static class Fs
    {
        /// <summary>
        /// General message for a setting locked in the trial version.
        /// </summary>
        internal const string Kf = "试用版不能修改此项";
        internal const string Fa = "试用版不能修改最大深度，请购买正式版";
        internal const string El = "试用版不能修改最多页面，请购买正式版";
        internal const string Ul = "与原站一致：按原网站的目录保存网页；其他选项统一保存";
    }
}
