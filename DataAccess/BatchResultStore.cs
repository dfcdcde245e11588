/*
 * Keeps T records in a LiteDB file whose path joins DataFolder, the cache folder name and
 * ResourceDbFile, and does every read and write through StoreBase. GetListAndDelete drains the
 * store: it returns every stored record, then passes the file to FileHelper.DeleteFile.
 */
using System.Collections.Generic;
using System.IO;
using DwrUtility;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class BatchResultStore<T> : StoreBase<T>
        where T : IRecord, new()
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        private static string DbName => Common.AppSettings.DataFolder + Common.FormTexts.CacheFolder + Common.DbFilesAndMinifyRules.ResourceDbFile;

        /// <summary>
        /// 构造方法
        /// </summary>
        public BatchResultStore() : base(DbName)
        {
        }

        /// <summary>
        /// 获取一个进度
        /// </summary>
        /// <returns></returns>
        internal List<T> GetListAndDelete()
        {
            // Returning early when there is no file keeps GetList from opening a new database at
            // that path.
            if (!File.Exists(DbName)) return new List<T>();

            var list = GetList();
            // GetList has already opened and disposed the database, so the file is closed before
            // it is deleted.
            FileHelper.DeleteFile(DbName, false);
            return list;
        }
    }
}
