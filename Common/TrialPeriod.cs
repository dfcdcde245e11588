/*
 * Computes how much of a full rate or count an unlicensed user gets as the trial period passes,
 * while licensed users (A19 set) get their value unchanged. The share starts at the full value on
 * TrialStart, shrinks in step with the days left before A17, and falls back to 1 outside that
 * window or when a protection flag trips.
 */
using System;
using System.Threading;
using Tool.Models;

namespace Tool.Common
{
    internal class TrialPeriod
    {
        internal static DateTime TrialStart { get; set; } = new DateTime(637784064000000000);

        // 005 的名称（Scheduler）：StartTime = TrialStart，GetTotalCount = GetRemainingDays（同时下载数）
        internal static DateTime StartTime => TrialStart;

        internal static int GetTotalCount() => GetRemainingDays();

        internal static int GetRemainingDays()
        {
            // Licensed users get the configured N2 unchanged.
            if (AppGlobals.A19) return SharedState.Config.N2;
            var sp = IntValues.ValueFour;
            // The unlicensed count uses a base of four, so it starts at four and drops toward 1.
            return CalculateQuota(TrialPeriod.TrialStart, AppGlobals.A17, DateTime.Now, sp);
        }

        internal static int EnsureMinimum(int a)
        {
            if (AppGlobals.A19) return a;
            int b = CalculateQuota(TrialPeriod.TrialStart, AppGlobals.A17, DateTime.Now, a);
            // Unlicensed rates never fall below 50.
            if (b >= 50) return b;
            return 50;
        }

        /// <summary>
        /// 开始时间，结束时间，今天时间，全部速度
        /// </summary>
        internal static int CalculateQuota(DateTime s, DateTime e, DateTime now, int n)
        {
            // Dates that run backwards, or a time outside the window, give 1 and throw no error.
            if (e < s) return 1;
            if (now < s || now > e) return 1;
            var na = (now - s).Days;
            var a = (e - s).Days;
            if (a == 0) return 1;
            if (na > a) return 1;
            // This branch sleeps 2 s before returning 1, which stalls the caller.
            if (ProtectionFlags.A3 == null || ProtectionFlags.A2 == 1) { Thread.Sleep(2000); return 1; }
            if (ProtectionFlags.A2 == 0) return 1;
            if (ProtectionFlags.A5) return 1;
            // Whole days left over total days, times n: a 10-day window, 4 days in, n = 4 gives 6
            // * 4 / 10 = 2.4, which rounds to 2.
            int da = Convert.ToInt32((a - na) * 1d * n / a);
            if (da > 0) return da;
            return 1;
        }
    }
}
