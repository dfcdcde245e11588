using System;
using System.Collections.Generic;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 授权检查用的下标和长度，以及试用版的起始网址个数（LimitOne 个，批量模式 LimitTwo 个）。
    /// </summary>
    internal static class Limits
    {
        /// <summary>
        /// These values also serve as indexes and lengths in the license check. LinkMatcher uses
        /// LimitOne, U and W.
        /// </summary>
        internal const int IndexFirst = 0;

        internal const int LimitOne = 1;

        internal const int LimitTwo = 2;

        internal const int OffsetTwo = 2;

        internal const int P = 3;

        internal const int E = 4;

        internal const int U = 5;

        internal const int W = 6;

        internal const int Q = 7;

        internal const int IndexSecond = 8;
    }

    /// <summary>
    /// 本次运行的检查结果（CmsGateway.B 按名称设置 A1、A4）：A1 为 ClearMessages.Sk 或 Ka，
    /// A4 不为 0 时不合并文件和脚本链接。
    /// </summary>
    internal static class RunState
    {
        internal static string A1 { get; set; }

        /// <summary>
        /// 为空时脚本文件只保存一半。
        /// </summary>
        internal static object A3 { get; set; } = new object();

        internal static int A4 { get; set; }
    }

    /// <summary>
    /// 各类网址的比较方式：设置区分大小写（SiteSettings.B2）时按原样比较，否则忽略大小写（Compare.Sc）。
    /// </summary>
    internal static class UrlComparers
    {
        /// <summary>
        /// Read on every access, so a change to SharedState.IndentConfig applies to comparers
        /// fetched afterwards. A dictionary keeps the comparer it was built with.
        /// </summary>
        private static IEqualityComparer<string> Current => SharedState.IndentConfig != null && SharedState.IndentConfig.B2 ? StringComparer.Ordinal : Compare.Sc;

        /// <summary>
        /// Every property below returns the same comparer; they differ only in name per resource
        /// kind.
        /// </summary>
        internal static IEqualityComparer<string> DictSc => Current;

        internal static IEqualityComparer<string> ScPage => Current;

        internal static IEqualityComparer<string> ScCss => Current;

        internal static IEqualityComparer<string> ScJs => Current;

        internal static IEqualityComparer<string> ScPic => Current;

        internal static IEqualityComparer<string> ScBgImg => Current;

        internal static IEqualityComparer<string> ScFont => Current;

        internal static IEqualityComparer<string> ScFlash => Current;

        internal static IEqualityComparer<string> ScFile => Current;
    }

    internal static class PictureSaving
    {
        /// <summary>
        /// 保存哪些深度的网页中的图片（SiteSettings.J1）：A1 全部，A2 第 1 层以外，A3 只第 1 层，A4 不保存。
        /// </summary>
        internal enum PageScope
        {
            /// <summary>
            /// Keep the explicit numbers, since SiteSettings.J1 holds these values.
            /// </summary>
            A1 = 0,
            A2 = 1,
            A3 = 2,
            A4 = 3
        }
    }

    /// <summary>
    /// 最大深度：已授权时按设置，未授权时不超过试用版的最大深度（Eb.Nk 第一项）。
    /// </summary>
    internal static class ReadyGate
    {
        /// <summary>
        /// Math.Min keeps any lower setting; the trial value only caps it.
        /// </summary>
        internal static int ValueOrFixed(int v) => IsReady ? v : Math.Min(v, TrialValue(0));

        /// <summary>
        /// 最多页面：已授权时按设置，未授权时不超过试用版的最多页面（Eb.Nk 第二项）。
        /// </summary>
        internal static int ValueOrRandom(int v) => IsReady ? v : Math.Min(v, TrialValue(1));

        private static bool IsReady => GlobalFlags.IsTrial && !GlobalFlags.IsOffline;

        /// <summary>
        /// Reads the i-th |-separated number. A missing or non-numeric entry gives 0, and the caps
        /// then become 0. Example: "3|100" gives 3 for i = 0 and 100 for i = 1.
        /// </summary>
        internal static int TrialValue(int i)
        {
            var vs = Eb.Nk.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            return vs.Length > i && int.TryParse(vs[i], out var n) ? n : 0;
        }
    }

    /// <summary>
    /// 与 ReadyGate 相同的限制，用于按层采集（UrlProcessor）。
    /// </summary>
    internal static class ReadyGateSecondary
    {
        internal static int ValueOrFixed(int v) => GlobalFlags.IsTrial ? v : Math.Min(v, ReadyGate.TrialValue(0));

        internal static int ValueOrRandom(int v) => GlobalFlags.IsTrial ? v : Math.Min(v, ReadyGate.TrialValue(1));
    }

    /// <summary>
    /// 批量处理的提示文字。
    /// </summary>
    internal static class BatchLabels
    {
        internal const string BatchLabel = "正在整理网页链接";

        internal const string WaitingForBatch = "正在等待上一批数据写入，已等待 {0} 秒";
    }
}
