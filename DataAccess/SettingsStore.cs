/*
 * Keeps a settings record of type T in SettingDbFile under DataFolder. Get returns the first
 * record stored, or a fresh T when the file is missing or holds none, so callers always receive a
 * non-null object.
 */
using System.IO;
using System.Linq;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class SettingsStore<T> : StoreBase<T>
        where T : IRecord, new()
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        private static string DbName => Common.AppSettings.DataFolder + Common.DbFilesAndMinifyRules.SettingDbFile;

        /// <summary>
        /// 构造方法
        /// </summary>
        public SettingsStore() : base(DbName)
        {
        }

        /// <summary>
        /// 获取 单个的参数
        /// </summary>
        /// <returns></returns>
        internal T Get()
        {
            // Checking the file first means reading settings before any are saved does not open
            // the database and create the file.
            if (!File.Exists(DbName)) return new T();

            var list = GetList();
            var model = list.FirstOrDefault();
            if (model == null) model = new T();
            return model;
        }
    }
}
