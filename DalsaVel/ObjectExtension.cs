/*
 * Small stateless helpers used across the library: BOM stripping, absolute URI parsing,
 * case-insensitive string tests, a blocking timeout wrapper for tasks and dictionary building with
 * a duplicate-key policy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalsaVel
{
    internal static class ObjectExtension
    {
        internal static byte[] RemoveUtf8Bom(this byte[] bt)
        {
            // Arrays of two bytes or fewer are returned unchanged. Recursion strips every repeated
            // leading BOM: EF BB BF EF BB BF 41 gives 41.
            if (bt == null || bt.Length <= 2)
                return bt;

            if (bt[0] != 0xef || bt[1] != 0xbb || bt[2] != 0xbf)
                return bt;

            return RemoveUtf8Bom(bt.Skip(3).Take(bt.Length - 3).ToArray());
        }

        internal static Uri ToUri(this string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;

            try
            {
                Uri uri;

                // Only absolute URIs are accepted; a relative one such as "/a.css" gives null.
                return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static bool IsContain(this string str, string key)
        {
            // The comparison is ordinal and ignores case, so IsContain("UTF-8", "utf") is true.
            return str.IndexOf(key, StringComparison.OrdinalIgnoreCase) > -1;
        }

        internal static bool IsEquals(this string str, string key)
        {
            return str.Equals(key, StringComparison.OrdinalIgnoreCase);
        }

        internal static Task<T> SetTimeout<T>(this Task<T> task, int millisecondsDelay, out bool isTimeout)
        {
            // .Result blocks the calling thread until the task finishes or the delay passes. On
            // timeout, a task yielding default(T) is returned; nothing cancels the original task,
            // which keeps running.
            var wait = Task.WhenAny(task, Task.Delay(millisecondsDelay)).Result;

            if (wait == task)
            {
                isTimeout = false;

                return task;
            }

            isTimeout = true;

            return Task.Run(() =>
            {
                return default(T);
            });
        }

        internal static Dictionary<TKey, TValue> ToDict<T, TKey, TValue>(this IEnumerable<T> list, Func<T, TKey> key, Func<T, TValue> value, bool useFirstValue, IEqualityComparer<TKey> comparer = null)
        {
            var dict = comparer == null ? new Dictionary<TKey, TValue>() : new Dictionary<TKey, TValue>(comparer);

            foreach (var item in list)
            {
                var tmp = key(item);
                // With useFirstValue true, later duplicates are skipped and value(item) is not
                // called for them; with false, the last value wins. Example: keys a, a with values
                // 1, 2 give 1 or 2.
                if (!dict.ContainsKey(tmp))
                    dict.Add(tmp, value(item));
                else
                {
                    if (!useFirstValue)
                        dict[tmp] = value(item);
                }
            }

            return dict;
        }

        /// <summary>
        /// The two-argument form: duplicate keys keep the first value.
        /// </summary>
        internal static Dictionary<TKey, TValue> ToDict<T, TKey, TValue>(this IEnumerable<T> list, Func<T, TKey> key, Func<T, TValue> value)
        {
            return list.ToDict(key, value, true);
        }
    }
}
