// Stand-in for the maker's DwrUtility library (not served): string, number, path, byte and task helpers its callers use.
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DwrUtility
{
    /// <summary>
    /// The one form of <see cref="ObjectExt.StringToUnicode"/> the callers ask for.
    /// </summary>
    public enum ConvertEnum
    {
        /// <summary>Every character as an HTML decimal character reference, such as &amp;#20013;.</summary>
        Html = 2
    }

    public static class ObjectExt
    {
        /// <summary>True for null, empty or white-space text.</summary>
        public static bool IsWhiteSpace(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>True when the text holds something other than white space.</summary>
        public static bool HasValue(this string s)
        {
            return !string.IsNullOrWhiteSpace(s);
        }

        /// <summary>True when the text is not null, empty or white space.</summary>
        public static bool IsNoWs(this string s)
        {
            return !string.IsNullOrWhiteSpace(s);
        }

        /// <summary>Starts-with ignoring case; false when either side is null.</summary>
        public static bool IsStartsWith(this string s, string value)
        {
            return s != null && value != null && s.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Removes trailing '/' and '\' characters.</summary>
        public static string TrimEndSlash(this string s)
        {
            return s?.TrimEnd('/', '\\');
        }

        /// <summary>Removes leading '/' and '\' characters.</summary>
        public static string TrimStartSlash(this string s)
        {
            return s?.TrimStart('/', '\\');
        }

        /// <summary>The text written count times in a row; empty for a count below one.</summary>
        public static string RepeatString(this string s, int count)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < count; i++)
            {
                sb.Append(s);
            }
            return sb.ToString();
        }

        /// <summary>Replaces every occurrence of oldValue, compared ignoring case.</summary>
        public static string ReplaceIgnoreCase(this string s, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(oldValue))
            {
                return s;
            }
            return Regex.Replace(s, Regex.Escape(oldValue), m => newValue ?? "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Replaces the keys of map by their values in one pass, so replaced text is never searched
        /// again. Where several keys match at one place, the one that comes first in the map wins.
        /// </summary>
        public static string ReplaceNew(this string s, Dictionary<string, string> map, bool ignoreCase)
        {
            if (string.IsNullOrEmpty(s) || map == null)
            {
                return s;
            }
            var keys = map.Keys.Where(k => !string.IsNullOrEmpty(k)).ToList();
            if (keys.Count == 0)
            {
                return s;
            }
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            var pattern = string.Join("|", keys.Select(Regex.Escape));
            return Regex.Replace(s, pattern, m => map[keys.First(k => string.Equals(k, m.Value, comparison))] ?? "",
                ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
        }

        /// <summary>The text as a long; 0 when it is not a whole number.</summary>
        public static long ToLong(this string s)
        {
            return long.TryParse(s?.Trim(), out var v) ? v : 0L;
        }

        /// <summary>Rounds to the nearest int.</summary>
        public static int ToInt(this double d)
        {
            return Convert.ToInt32(d);
        }

        public static int ToInt(this long l)
        {
            return Convert.ToInt32(l);
        }

        /// <summary>The value (a number, or text holding a whole number) as an int; 0 otherwise.</summary>
        public static int Ti(this object o)
        {
            if (o == null) return 0;
            if (o is int i) return i;
            return int.TryParse(Convert.ToString(o)?.Trim(), out var v) ? v : 0;
        }

        /// <summary>
        /// Each character of the text as a string, with a backslash before the characters the
        /// pattern matches; repeated characters are dropped unless keepRepeats.
        /// </summary>
        public static List<string> Re(this string s, string pattern, bool keepRepeats)
        {
            var list = new List<string>();
            if (string.IsNullOrEmpty(s)) return list;
            var reg = new Regex(pattern);
            var seen = new HashSet<char>();
            foreach (var c in s)
            {
                if (!keepRepeats && !seen.Add(c)) continue;
                var t = c.ToString();
                list.Add(reg.IsMatch(t) ? "\\" + t : t);
            }
            return list;
        }

        /// <summary>
        /// Creates the folder when it is missing. Returns the path, or null when the folder could
        /// not be made.
        /// </summary>
        public static string CreateDir(this string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            try
            {
                Directory.CreateDirectory(path);
                return path;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Creates the folder that will hold the file and returns the file path.</summary>
        public static string CreateDirByFilePath(this string filePath)
        {
            var dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return filePath;
        }

        /// <summary>
        /// Walks through text in steps of interval() characters and puts the text from insert()
        /// between two steps; nothing is added after the last character.
        /// </summary>
        public static string InsertString(string text, Func<int> interval, Func<string> insert)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var sb = new StringBuilder();
            var i = 0;
            while (true)
            {
                var n = Math.Max(1, interval());
                if (i + n >= text.Length)
                {
                    sb.Append(text, i, text.Length - i);
                    return sb.ToString();
                }
                sb.Append(text, i, n).Append(insert());
                i += n;
            }
        }

        /// <summary>
        /// Blocks until the task ends, calling tick with the number of intervals waited so far
        /// after each interval that passes. A failed task does not throw here.
        /// </summary>
        public static void TaskStatus(this Task task, int interval, Action<int> tick)
        {
            var n = 0;
            while (Task.WaitAny(new[] { task }, interval) < 0)
            {
                tick?.Invoke(++n);
            }
        }

        /// <summary>Blocks until the task ends, calling tick after each interval that passes.</summary>
        public static void TaskStatus<T>(this Task<T> task, int interval, Action tick)
        {
            while (Task.WaitAny(new Task[] { task }, interval) < 0)
            {
                tick?.Invoke();
            }
        }

        public static SqlGuid ToSqlGuid(this Guid id)
        {
            return new SqlGuid(id);
        }

        /// <summary>
        /// True when the bytes start with a UTF-8 byte order mark; raw then holds the bytes after
        /// it. Otherwise raw is the array given.
        /// </summary>
        public static bool RemoveUtf8Bom(this byte[] bytes, out byte[] raw)
        {
            if (bytes != null && bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF)
            {
                raw = new byte[bytes.Length - 3];
                Buffer.BlockCopy(bytes, 3, raw, 0, raw.Length);
                return true;
            }
            raw = bytes;
            return false;
        }

        /// <summary>Writes each character of the text as a character reference.</summary>
        public static string StringToUnicode(this string s, ConvertEnum type)
        {
            if (type != ConvertEnum.Html)
            {
                throw new ArgumentOutOfRangeException(nameof(type));
            }
            if (s == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            for (var i = 0; i < s.Length; i++)
            {
                var code = char.IsSurrogatePair(s, i) ? char.ConvertToUtf32(s[i], s[++i]) : s[i];
                sb.Append("&#").Append(code).Append(';');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Finds the last of the given characters. When found, value is the text after it (right)
        /// or before it (not right) and the result is true.
        /// </summary>
        public static bool RightToLeftIndexOfChar(this string s, char[] chars, out string value, bool right)
        {
            var i = s == null ? -1 : s.LastIndexOfAny(chars);
            if (i < 0)
            {
                value = null;
                return false;
            }
            value = right ? s.Substring(i + 1) : s.Substring(0, i);
            return true;
        }

        /// <summary>True when one of the sequences ends at index i of the characters.</summary>
        public static bool RightToLeftEqualChars(this char[] chars, int i, List<char[]> sequences)
        {
            return sequences.Any(q => q.Length > 0 && i - q.Length + 1 >= 0 && i < chars.Length
                && q.Select((c, k) => chars[i - q.Length + 1 + k] == c).All(b => b));
        }

        /// <summary>True when one of the sequences starts at index i of the characters.</summary>
        public static bool LeftToRightEqualChars(this char[] chars, int i, List<char[]> sequences)
        {
            return sequences.Any(q => q.Length > 0 && i >= 0 && i + q.Length <= chars.Length
                && q.Select((c, k) => chars[i + k] == c).All(b => b));
        }
    }
}
