// Stand-in for the maker's DwrUtility.Randoms library (not served): random numbers and random text its callers use.
using System;
using System.Linq;
using System.Text;

namespace DwrUtility.Randoms
{
    /// <summary>Character sets for RandomHelper.GetRandomString.</summary>
    public enum RandomEnum
    {
        Lowercase,
        Number
    }

    public static class RandomHelper
    {
        private static readonly Random Rnd = new Random();
        private static readonly object Lock = new object();

        /// <summary>A random value from min up to but not including max; fallback when the range is empty.</summary>
        public static int NewValue(int min, int max, int fallback)
        {
            if (max <= min) return fallback;
            lock (Lock) return Rnd.Next(min, max);
        }

        /// <summary>A random value from 0 up to but not including max (0 when max is 0).</summary>
        public static int New(int max)
        {
            lock (Lock) return Rnd.Next(max);
        }

        /// <summary>Draws value from min up to but not including max; false (value = min) when the range is empty.</summary>
        public static bool New(int min, int max, out int value)
        {
            if (max <= min)
            {
                value = min;
                return false;
            }
            lock (Lock) value = Rnd.Next(min, max);
            return true;
        }

        /// <summary>Random text of that length, each character drawn from the given sets together.</summary>
        public static string GetRandomString(int length, RandomEnum[] kinds)
        {
            var pool = string.Concat(kinds.Distinct().Select(k => k == RandomEnum.Lowercase ? "abcdefghijklmnopqrstuvwxyz" : "0123456789"));
            var sb = new StringBuilder(length);
            lock (Lock)
            {
                for (var i = 0; i < length; i++)
                {
                    sb.Append(pool[Rnd.Next(pool.Length)]);
                }
            }
            return sb.ToString();
        }
    }
}
