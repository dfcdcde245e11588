/*
 * Stores T records in QiUrl.db under DataFolder and TempSaveDir with StoreBase's behaviour
 * unchanged; DbName is internal so other code can get the file path.
 */
using Tool.Models;

namespace Tool.DataAccess
{
    internal class SearchResultStore<T> : StoreBase<T>
        where T : IRecord, new()
    {
        internal static string DbName => Common.AppSettings.DataFolder + Common.SharedState.TempSaveDir + "/QiUrl.db";

        public SearchResultStore() : base(DbName)
        {
        }
    }
}
