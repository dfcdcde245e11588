/*
 * Records whether a creation timestamp falls within one day of the current local time. IsAllowed
 * reports that result, and it returns true until a check has been made.
 */
using System;

namespace Tool.Common
{
    /// <summary>
    /// 文件夹缓存校验
    /// </summary>
    internal class TimeWindowGuard
    {
        /// <summary>
        /// 文件夹缓存校验
        /// </summary>
        private static bool? Result { get; set; } = null;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="createdTicks">文件创建时间</param>
        internal static void ValidateTimestamp(long createdTicks)
        {
            // A tick value of zero or less leaves any earlier result unchanged.
            if (createdTicks <= 0) return;

            // The window runs from 24 hours before now to 24 hours after now, so a future
            // timestamp up to a day ahead also passes.
            long s = DateTime.Now.AddDays(-1).Ticks,
                e = DateTime.Now.AddDays(1).Ticks;
            Result = createdTicks >= s && createdTicks <= e;
        }

        /// <summary>
        /// 结果
        /// </summary>
        /// <returns>校验是否有效</returns>
        internal static bool IsAllowed()
        {
            if (!Result.HasValue) return true;
            return Result.Value;
        }
    }
}
