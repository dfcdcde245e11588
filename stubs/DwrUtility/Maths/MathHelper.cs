// Stand-in for the maker's DwrUtility.Maths library (not served): the rounding helpers its callers use.
using System;

namespace DwrUtility.Maths
{
    public static class MathHelper
    {
        /// <summary>Rounds up (towards +infinity) to the given number of decimals: 1.41 with 1 gives 1.5.</summary>
        public static decimal ToRoundUp(decimal value, int decimals)
        {
            var f = Pow10(decimals);
            return Math.Ceiling(value * f) / f;
        }

        /// <summary>Rounds down (towards -infinity) to the given number of decimals: 1.49 with 1 gives 1.4.</summary>
        public static decimal ToRoundDown(decimal value, int decimals)
        {
            var f = Pow10(decimals);
            return Math.Floor(value * f) / f;
        }

        private static decimal Pow10(int decimals)
        {
            var f = 1m;
            for (var i = 0; i < decimals; i++) f *= 10;
            return f;
        }
    }
}
