/*
 * Adds byte counts to a running total under a lock and hands the total out as kilobytes, resetting
 * it to zero on each read. TakeKilobytes rounds up to one decimal place with ToRoundUp, so 1100
 * bytes, about 1.07 KB, becomes 1.1.
 */
using DwrUtility.Maths;

namespace Tool.Common
{
    internal class TrafficMeter
    {
        private static long Sz { get; set; }
        private static readonly object Obj = new object();
        internal static void AddBytes(long s, long t)
        {
            lock (Obj)
            {
                Sz += s;
            }
        }

        internal static decimal TakeKilobytes()
        {
            long s;
            lock (Obj)
            {
                s = Sz;
                Sz = 0;
            }
            return MathHelper.ToRoundUp((decimal)(s * 1.0 / 1024.0), 1);
        }
    }
}
