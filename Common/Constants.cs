using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Tool.Common
{
    /// <summary>
    /// Small integers read as indexes into the licence data and as the licensed state (ValueEight).
    /// </summary>
    internal static class IntValues
    {
        internal const int ValueOne = 1;
        internal const int ValueTwo = 2;
        internal const int ValueThree = 3;
        internal const int ValueFour = 4;
        internal const int ValueFive = 5;
        internal const int ValueSix = 6;
        internal const int ValueSeven = 7;
        internal const int ValueEight = 8;
        internal const int ValueNine = 9;
        internal const int ValueTen = 10;
    }

    /// <summary>
    /// 忽略大小写的比较与正则选项
    /// </summary>
    internal static class ComparerConstants
    {
        internal static readonly RegexOptions IgnoreCaseSingleLineOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        internal static readonly RegexOptions IgnoreCaseOptions = RegexOptions.IgnoreCase;

        internal static readonly IEqualityComparer<string> IgnoreCaseComparer = StringComparer.OrdinalIgnoreCase;

        /// <summary>Other name of IgnoreCaseComparer.</summary>
        internal static IEqualityComparer<string> Sc => IgnoreCaseComparer;

        /// <summary>Other name of IgnoreCaseSingleLineOptions.</summary>
        internal static RegexOptions Sic => IgnoreCaseSingleLineOptions;
    }

    /// <summary>
    /// 防护标记。本提交中没有设置它们的代码，保持未设置，试用配额按最小值计算。
    /// </summary>
    internal static class ProtectionFlags
    {
        internal static int A2 { get; set; }

        internal static int? A3 { get; set; }

        internal static bool A5 { get; set; }
    }
}
