// Stand-in for the maker's DwrUtility library (not served): the static helper classes its callers use (folders, enums, reflection, compression, mapping, repeat timer, unicode text).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DwrUtility
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Deletes the folder, with its contents when recursive. When something in it cannot be
        /// removed the delete stops there and no error is raised; callers check whether the folder
        /// still exists.
        /// </summary>
        public static void DeleteDirectory(string path, bool recursive)
        {
            try
            {
                if (Directory.Exists(path)) Directory.Delete(path, recursive);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Every file in the folder and its subfolders.</summary>
        public static string[] GetFiles(string dir)
        {
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
        }

        /// <summary>A byte count as text with the largest fitting unit, such as "1.5 KB".</summary>
        public static string HumanFilesize(long size, int decimals)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            var u = 0;
            while (Math.Abs(value) >= 1024 && u < units.Length - 1)
            {
                value /= 1024;
                u++;
            }
            return (u == 0 ? size.ToString() : value.ToString("F" + decimals)) + " " + units[u];
        }
    }

    public static class ConvertHelper
    {
        /// <summary>Turns \uXXXX escapes into the characters they stand for.</summary>
        public static string UnicodeToString(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            return Regex.Replace(s, @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }
    }

    public static class EnumHelper
    {
        /// <summary>The attribute of type TAttribute on the enum member with that value, or null.</summary>
        public static TAttribute GetCustomAttributeValue<TEnum, TAttribute>(int value) where TEnum : struct, Enum where TAttribute : Attribute
        {
            var name = Enum.GetName(typeof(TEnum), Enum.ToObject(typeof(TEnum), value));
            return name == null ? null : typeof(TEnum).GetField(name).GetCustomAttribute<TAttribute>(false);
        }

        /// <summary>Each member's value with its [Description] text (its name when it has none).</summary>
        public static Dictionary<int, string> GetValueDescriptionDict<TEnum>() where TEnum : struct, Enum
        {
            var dict = new Dictionary<int, string>();
            foreach (var f in typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                dict[Convert.ToInt32(f.GetValue(null))] = f.GetCustomAttribute<DescriptionAttribute>(false)?.Description ?? f.Name;
            }
            return dict;
        }
    }

    public static class AssemblyHelper
    {
        /// <summary>The type className (full name) from the assembly loaded by name.</summary>
        public static Type CreateStaticClass(string assemblyName, string className)
        {
            return Assembly.Load(assemblyName).GetType(className, true);
        }
    }

    public static class CompressHelper
    {
        /// <summary>GZip-compresses the bytes.</summary>
        public static byte[] Compress(byte[] data)
        {
            using (var ms = new MemoryStream())
            {
                using (var gz = new GZipStream(ms, CompressionMode.Compress))
                {
                    gz.Write(data, 0, data.Length);
                }
                return ms.ToArray();
            }
        }
    }

    public static class MapperHelper
    {
        /// <summary>
        /// A new TTarget for each source item, with every public property copied that has the same
        /// name and a type the target property accepts.
        /// </summary>
        public static List<TTarget> Mapper<TSource, TTarget>(IEnumerable<TSource> source) where TTarget : new()
        {
            var pairs = (from s in typeof(TSource).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         join t in typeof(TTarget).GetProperties(BindingFlags.Public | BindingFlags.Instance) on s.Name equals t.Name
                         where s.CanRead && t.CanWrite && s.GetIndexParameters().Length == 0 && t.PropertyType.IsAssignableFrom(s.PropertyType)
                         select new { s, t }).ToList();
            return source.Select(item =>
            {
                var target = new TTarget();
                foreach (var p in pairs)
                {
                    p.t.SetValue(target, p.s.GetValue(item));
                }
                return target;
            }).ToList();
        }
    }

    public static class WhileHelper
    {
        /// <summary>
        /// Runs action again and again in the background, interval milliseconds apart, first at
        /// once when runFirst is set. An exception is traced and the next round still runs.
        /// </summary>
        public static Task StartAsync(bool runFirst, int interval, Action action)
        {
            return Task.Run(async () =>
            {
                if (runFirst) Run(action);
                while (true)
                {
                    await Task.Delay(interval).ConfigureAwait(false);
                    Run(action);
                }
            });
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }
    }
}
