/*
 * Computes one MD5 over a fixed set of files in a folder. The file names come from
 * PathTextCache.PathText50, split on '|' and sorted. The lowercase per-file MD5s are joined with
 * ';' and hashed again. Any missing file is logged, and the method then returns false with a null
 * hash.
 */
using System.IO;
using System.Linq;
using DwrUtility;
using Tool.Models;

namespace Tool.Common
{
    internal class FileHashChecker
    {
        internal static bool TryComputeHash(string ph, out string m)
        {
            var pw = PathTextCache.PathText50.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)
                .OrderBy(p => p).Select(p => ph.TrimEndSlash() + "/" + p).ToList();
            var mp = pw.Where(p => !File.Exists(p)).ToList();
            if (mp.Count > 0)
            {
                Logger.Log(string.Format(PathTextCache.PathText46, string.Join("/", mp.Select(Path.GetFileName))), null);
                m = null; return false;
            }
            // A file whose MD5 comes back null is logged and adds an empty segment to the join,
            // and the method still returns true.
            var pe = string.Join(";", pw.Select(p => { var md = p.ComputeFileMd5(); if (md == null) { Logger.Log(string.Format(PathTextCache.PathText46, Path.GetFileName(p)), null); return null; } return md.ToLower(); }).ToList());
            m = pe.ToMd5();
            return true;
        }

        internal static string LastHash { get; set; }

        internal static bool IsVerified { get; set; }
    }
}
