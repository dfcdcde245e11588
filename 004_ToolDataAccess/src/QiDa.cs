using Tool.Models;

namespace Tool.DataAccess
{
    internal class QiDa<T> : BsDa<T>
        where T : IDb, new()
    {
        /// <summary>
        /// The file sits under the temp save folder with a fixed name.
        /// </summary>
        internal static string DbName => Common.AppSettings.DataFolder + Common.SharedState.TempSaveDir + "/QiUrl.db";

        public QiDa() : base(DbName)
        {
        }
    }
}
