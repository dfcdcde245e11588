/*
 * Paces byte transfers to a kilobytes-per-second rate. Configure turns pacing on and sets the
 * rate. Throttle, called with each chunk's size, sleeps the caller when the chunk's share of a
 * one-second window runs ahead of real time. WindowStart is shared across threads and updated
 * under a lock.
 */
using System;
using DwrUtility;

namespace Tool.Common
{
    internal class BandwidthThrottle
    {
        private static DateTime WindowStart { get; set; } = new DateTime(0);
        private static long BytesPerMillisecond { get; set; } = 0;
        private static readonly object Obj = new object();
        private static bool Enabled { get; set; }

        internal static void Configure(long kb)
        {
            if (kb <= 0) { Enabled = false; return; }
            Enabled = true;
            // Example: kb = 100 gives 100 * 1024 / 1000 = 102 bytes per millisecond; kb = 1 still
            // gives 1, so Throttle never divides by zero.
            WindowStart = DateTime.Now; BytesPerMillisecond = kb * 1024 / 1000;
        }

        internal static void Throttle(long b)
        {
            if (!Enabled) return;
            // dc is how many milliseconds the chunk should take, capped at 1000; 10240 bytes at
            // 102 per ms gives 100.
            long dc = b / BytesPerMillisecond;
            if (dc < 0) dc = 0; if (dc > 1000) dc = 1000;
            lock (Obj)
            {
                int md = (DateTime.Now - WindowStart).TotalMilliseconds.ToInt();
                if (md > 1000) { WindowStart = DateTime.Now.AddMilliseconds(dc - 1000); }
                else
                {
                    if (md < 0) md = 0;
                    // When more time has passed than the chunk needs, the window moves so the
                    // surplus carries over; otherwise the caller sleeps the shortfall.
                    int da = (md - dc).ToInt();
                    if (da >= 0) { WindowStart = DateTime.Now.AddMilliseconds(-da); } else { System.Threading.Thread.Sleep(-da); WindowStart = DateTime.Now; }
                }
            }
        }

    }
}
