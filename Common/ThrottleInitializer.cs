/*
 * Picks the bandwidth limit in kilobytes from license state and the ScanModel and passes it to
 * BandwidthThrottle.Configure.
 */
using System.Linq;
using Tool.Models;

namespace Tool.Common
{
    internal class ThrottleInitializer
    {
        internal static void Initialize(ScanModel r) => BandwidthThrottle.Configure(ComputeLimit(r));

        /// <summary>Other name of Initialize.</summary>
        internal static void Ini(ScanModel r) => Initialize(r);

        /// <summary>
        /// Kb
        /// </summary>
        internal static int ComputeLimit(ScanModel r)
        {
            // pe is the default limit of a fresh ScanModel, passed through
            // TrialPeriod.EnsureMinimum.
            int pe = TrialPeriod.EnsureMinimum(new ScanModel().N1);
            // Without license state the default pe applies. With license state but A15 set or a
            // failed substring check, half of pe applies: pe 200 gives 100. Otherwise N1 is used,
            // or 0, which turns throttling off.
            if (AppGlobals.A10 == IntValues.ValueEight)
            {
                if (AppGlobals.A15) return pe /2;
                string[] fg = AppGlobals.A8; var g = AppGlobals.A9.OrderBy(p => p.Id.ToSqlGui()).ToList();
                if (fg[IntValues.ValueSeven + IntValues.ValueThree].Substring(IntValues.ValueSeven, IntValues.ValueEight) != g[IntValues.ValueSeven].Id.ToString().Substring(IntValues.ValueTen, IntValues.ValueEight)) return pe / 2;
            }
            else return pe;

            if (r.N1 > 0) return r.N1;
            return 0;
        }
    }
}
