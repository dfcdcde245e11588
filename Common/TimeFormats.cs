namespace Tool.Common
{
    /// <summary>
    /// 不足一天的耗时格式。
    /// </summary>
    internal static class TimeFormats
    {
        /// <summary>
        /// HH is a 24-hour clock, so a duration of a day or more needs
        /// TextDictionary.ConstantText41.
        /// </summary>
        internal const string UnderOneDayFormat = "HH:mm:ss";
    }
}
