using System.IO;
using System.Text;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// 各页面上次输入的下载参数：按键（模式和网址）各存一个文件，放在数据目录的 Setting/Input 下。
    /// </summary>
    internal static class SavedInputStore
    {
        /// <summary>
        /// The key is hashed with ToMd5, so any mode-and-URL text becomes a file name of fixed
        /// form. Equal keys always share one file.
        /// </summary>
        private static string Path(string key) => AppSettings.DataFolder + "Setting/Input/" + key.ToMd5() + ".json";

        /// <summary>
        /// 保存
        /// </summary>
        internal static void Save<T>(T m, string key)
        {
            // Its return value is used as the file path to write.
            var p = Path(key).CreateDirByFilePath();
            File.WriteAllText(p, m.ToSerialize(), Encoding.UTF8);
        }

        /// <summary>
        /// 读取；没有保存过或读不出时为 null
        /// </summary>
        internal static T Load<T>(string key) where T : class
        {
            var p = Path(key);
            if (!File.Exists(p)) return null;
            try
            {
                return File.ReadAllText(p, Encoding.UTF8).ToDeserialize<T>();
            }
            catch (System.Exception)
            {
                // An unreadable or unparsable file gives the same null as a file that was never
                // saved.
                return null;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        internal static void Delete(string key)
        {
            FileHelper.DeleteFile(Path(key), false);
        }
    }
}
