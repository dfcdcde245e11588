// Stand-in for the maker's DwrUtility library (not served): the collection helpers its callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DwrUtility.Randoms;

namespace DwrUtility
{
    public static class ListExt
    {
        /// <summary>
        /// The items of first whose key is not among the keys of second; the two lists may hold
        /// different types.
        /// </summary>
        public static List<TFirst> Except<TFirst, TSecond, TKey>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second,
            Func<TFirst, TKey> firstKey, Func<TSecond, TKey> secondKey)
        {
            var keys = new HashSet<TKey>(second.Select(secondKey));
            return first.Where(p => !keys.Contains(firstKey(p))).ToList();
        }

        /// <summary>Left outer join: an outer item without a match is paired with default(TInner).</summary>
        public static IEnumerable<TResult> LeftJoin<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer, IEnumerable<TInner> inner,
            Func<TOuter, TKey> outerKey, Func<TInner, TKey> innerKey, Func<TOuter, TInner, TResult> result)
        {
            return outer.GroupJoin(inner, outerKey, innerKey, (o, ins) => new { o, ins })
                .SelectMany(x => x.ins.DefaultIfEmpty(), (x, i) => result(x.o, i));
        }

        /// <summary>Keeps the first of the items that same() calls equal, in the original order.</summary>
        public static List<T> ToDist<T>(this IEnumerable<T> items, Func<T, T, bool> same)
        {
            var list = new List<T>();
            foreach (var item in items)
            {
                if (!list.Any(p => same(p, item)))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public static HashSet<T> ToHashSetNew<T>(this IEnumerable<T> items)
        {
            return new HashSet<T>(items);
        }

        /// <summary>Adds the pair unless the key is already there; true when it was added.</summary>
        public static bool TryAddDict<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            if (dict.ContainsKey(key))
            {
                return false;
            }
            dict.Add(key, value);
            return true;
        }

        /// <summary>One item picked at random; default for an empty list.</summary>
        public static T GetRandomRecord<T>(this IList<T> list)
        {
            return list.Count == 0 ? default(T) : list[RandomHelper.New(list.Count)];
        }

        /// <summary>Calls action with the items in consecutive groups of size.</summary>
        public static void ForBatch<T>(this IEnumerable<T> items, int size, Action<List<T>> action)
        {
            ForBatch(items, size, (batch, start, end) => action(batch));
        }

        /// <summary>
        /// Calls action with the items in consecutive groups of size, with the index of the
        /// group's first item and the index just past its last item (0 and 50, then 50 and 100…).
        /// </summary>
        public static void ForBatch<T>(this IEnumerable<T> items, int size, Action<List<T>, int, int> action)
        {
            var all = items.ToList();
            size = Math.Max(1, size);
            for (var start = 0; start < all.Count; start += size)
            {
                var batch = all.GetRange(start, Math.Min(size, all.Count - start));
                action(batch, start, start + batch.Count);
            }
        }

        /// <summary>Runs action on every item in parallel and returns when all are done.</summary>
        public static void ForeachAsync<T>(this IEnumerable<T> items, Action<T> action)
        {
            Task.WaitAll(items.Select(item => Task.Run(() => action(item))).ToArray());
        }
    }
}
