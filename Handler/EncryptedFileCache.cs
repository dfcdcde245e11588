using DwrUtility;
using Tool.Common;
using System;
using System.IO;
using System.Text;

namespace Tool.Handler
{
    internal class EncryptedFileCache
    {
        private static readonly string EncryptionKey = Labels.CacheKey;

        /// <summary>
        /// The file name is the MD5 of the key, so any key maps to a fixed-length name. The
        /// directory is created before the path is returned.
        /// </summary>
        internal static string GetCachePath(string a)
        {
            var md5 = a.ToMd5();
            var path = AppSettings.DataFolderTrimmed + Labels.SettingDir + ReportTexts.PageCacheDir + md5 + Labels.CacheExtension;
            path.CreateDirByFilePath();
            return path;
        }

        internal static void SaveCache<T>(T obj, string a)
        {
            var path = GetCachePath(a);
            var chi = Encryptor.Encrypt(ProgressMessenger.ToSerialize(obj), EncryptionKey);
            File.WriteAllText(path, chi, Encoding.UTF8);
        }

        /// <summary>
        /// A missing file, or one that fails to decrypt or deserialize, returns default. A corrupt
        /// cache therefore reads as a cache miss.
        /// </summary>
        internal static T LoadCache<T>(string a)
        {
            var path = GetCachePath(a);
            if (!File.Exists(path)) return default;
            try
            {
                var  chi = Encryptor.Decrypt(File.ReadAllText(path, Encoding.UTF8), EncryptionKey);
                return chi.ToDeserialize<T>();
            }
            catch (Exception)
            {
                return default;
            }
        }

        internal static void DeleteCache(string a)
        {
            FileHelper.DeleteFile(GetCachePath(a), false);
        }
    }
}
