/*
 * Stores T records in TranslationDbFile under DataFolder; every operation is StoreBase's, with no
 * additions.
 */
using DwrUtility;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class TranslationStore<T> : StoreBase<T>
        where T : IRecord, new()
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        private static string DbName => Common.AppSettings.DataFolder + Common.MainWindowTexts.TranslationDbFile;

        /// <summary>
        /// 构造方法
        /// </summary>
        public TranslationStore() : base(DbName)
        {
        }
    }

}
