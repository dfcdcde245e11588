/*
 * Keeps one process-wide list of CodeEntry items. Create fills it once from a supplied loader, Add
 * grows it, and Get and GetLike search it. Codes may be given bare or wrapped in parentheses, and
 * each lookup accepts either form. Every access to the list takes its lock.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Models;

namespace Tool.Common
{
    internal abstract class CodeCache
    {
        private static List<CodeEntry> Entries { get; } = new List<CodeEntry>();

        private static bool IsLoaded { get; set; }

        internal static List<string> GetLike(string key)
        {
            // A leading '(' is dropped before matching and put back, with a closing ')', on each
            // result: key "(AB" returns "(AB1)" for code "AB1". At most 20 matches are returned.
            bool k = false; if (key.StartsWith("(")) { key = key.Substring(1, key.Length - 1); k = true; }

            lock (Entries) { return Entries.Where(p => p.Code.StartsWith(key)).Take(20).Select(p => k ? "(" + p.Code + ")" : p.Code).ToList(); }
        }

        internal static CodeEntry Get(string code)
        {
            lock (Entries)
            {
                return Entries.Find(p => p.Code == code || "(" + p.Code + ")" == code);
            }
        }

        internal static void Add(CodeEntry m)
        {
            lock (Entries)
            {
                if (!Entries.Exists(p => p.Code == m.Code || "(" + p.Code + ")" == m.Code)) Entries.Add(m);
            }
        }

        internal static void Create(System.Func<List<CodeEntry>> func)
        {
            // Second and later calls return without invoking func.
            if (CodeCache.IsLoaded) return;
            CodeCache.IsLoaded = true;
            var lt = func.Invoke();
            lock (Entries)
            {
                CodeCache.Entries.AddRange(lt);
            }
        }
    }
}
