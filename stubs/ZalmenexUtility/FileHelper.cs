// Stand-in for the maker's ZalmenexUtility library (not served): the file helpers its callers use.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace ZalmenexUtility
{
    public static class FileHelper
    {
        /// <summary>
        /// Deletes the file when it exists, read-only or not. A file that cannot be deleted is left
        /// in place, unless throwOnError is set, which lets the IO error through.
        /// </summary>
        public static void DeleteFile(string path, bool throwOnError = false)
        {
            try
            {
                if (!File.Exists(path)) return;
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
            catch (Exception ex) when (!throwOnError && (ex is IOException || ex is UnauthorizedAccessException))
            {
            }
        }

        /// <summary>
        /// Deletes each file or folder (with its contents) that exists. There is no recycle bin
        /// here, so they are deleted for good; one that cannot be deleted is left in place.
        /// </summary>
        public static void DeleteFilesToRecycleBin(string[] paths)
        {
            foreach (var p in paths)
            {
                try
                {
                    if (Directory.Exists(p)) Directory.Delete(p, true);
                    else DeleteFile(p);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>The whole file as text (encoding from its byte order mark, UTF-8 without one).</summary>
        public static string ReadText(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>Size of the file in bytes.</summary>
        public static long GetFileSize(string path)
        {
            return new FileInfo(path).Length;
        }

        /// <summary>The extension of a file name with its dot, such as ".zip"; null when it has none.</summary>
        public static string GetFileExtension(string fileName)
        {
            var i = fileName?.LastIndexOf('.') ?? -1;
            if (i < 0 || i == fileName.Length - 1) return null;
            var ext = fileName.Substring(i);
            return ext.IndexOfAny(new[] { '/', '\\' }) >= 0 ? null : ext;
        }

        /// <summary>True when the two files differ by MD5, or when either one is missing.</summary>
        public static bool NewFileMd5(string path, string newPath)
        {
            if (!File.Exists(path) || !File.Exists(newPath)) return true;
            return !Md5(path).SequenceEqual(Md5(newPath));
        }

        private static byte[] Md5(string path)
        {
            using (var md5 = MD5.Create())
            using (var fs = File.OpenRead(path))
            {
                return md5.ComputeHash(fs);
            }
        }
    }
}
