/*
 * Validates a license by decoding a signed token held in AppGlobals.A8. On success it sets
 * AppGlobals.A10 to IntValues.ValueEight and A19 to true; the other classes here test these flags
 * before building their settings. The decoding key joins the last character of several A8 entries
 * with the last character of each A9 entry's B, A9 ordered by SqlGuid.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Models;

namespace Tool.Common
{
    internal class LicenseChecker
    {
        /// <summary>
        /// 核查出授权
        /// </summary>
        internal static void Validate()
        {
            // With no A8 or A9 data the flags are left as they are.
            if (AppGlobals.A8 == null || AppGlobals.A8.Length == 0 || AppGlobals.A9 == null || AppGlobals.A9.Count <= 0) return;
            var sp = new List<string>();
            for (int i = IntValues.ValueThree; i <= IntValues.ValueOne + IntValues.ValueFour; i++) sp.Add(AppGlobals.A8[i].Last().ToString());
            var lte = AppGlobals.A9.OrderBy(p => new System.Data.SqlTypes.SqlGuid(p.Id)).ToList();
            var ched = new List<string>();
            foreach (var c in lte) ched.Add(c.B.Last().ToString());
            var ids = string.Join("", sp) + string.Join("", ched);
            var pm = TokenDecoder.DecodeToken<Rei>(AppGlobals.A8[IntValues.ValueEight], ids);
            // The token is accepted only when its McId equals A7 and A11 lies after
            // TrialPeriod.TrialStart's ticks and before the token's End.
            if (pm != null && AppGlobals.A7 == pm.McId && pm.End > AppGlobals.A11 && AppGlobals.A11 > TrialPeriod.TrialStart.Ticks)
            {
                AppGlobals.A10 = IntValues.ValueEight; AppGlobals.A19 = true;
            }
        }

        /// <summary>Other name of Validate (005 calls it Cth.In).</summary>
        internal static void In() => Validate();
    }
}
