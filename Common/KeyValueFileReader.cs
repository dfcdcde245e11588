/*
 * Loads a word list from a UTF-8 text file into a case-insensitive dictionary keyed by each line's
 * first character.
 */
using DwrUtility;
using DalsaVel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Tool.Models;

namespace Tool.Common
{
    /// <summary>
    /// 功能模块词库
    /// </summary>
    internal class KeyValueFileReader
    {
        /// <summary>
        /// 获取功能模块词库
        /// </summary>
        /// <param name="rt">文件名</param>
        /// <returns>功能模块词库</returns>
        internal static Dictionary<string, string> ReadKeyValues(string rt)
        {
            Dictionary<string, string> d = null;
            // The name is placed into the MarkupTexts.WordListFileFormat template to build the
            // file path.
            string n = string.Format(MarkupTexts.WordListFileFormat, rt);
            if (File.Exists(n))
            {
                d = File.ReadLines(n, Encoding.UTF8)
                    .Select(p => 
                    {
                        // Blank lines and one-character lines are skipped. The key is the first
                        // character, and the value is the whole line, including that character.
                        if (p.IsWhiteSpace() || p.Length < 2) return null;
                        string k = p[0] + "", v = p;
                        if (k.IsWhiteSpace() || v.IsWhiteSpace()) return null;
                        return new KeyValue(k, v);
                    })
                    .Where(p => p != null)
                    .ToList()
                    .ToDict(p => p.Key, p => p.Value, true, StringComparer.OrdinalIgnoreCase);
            }
            // A missing file gives an empty dictionary rather than null.
            return d ?? new Dictionary<string, string>();
        }
    }
}
