using System.Collections.Generic;
using HtmlAgilityPack;
using LiteDB;
using Tool.Models;


namespace Tool.DataAccess
{
    /// <summary>
    /// Typed store for IDt records in the temp save folder.
    /// </summary>
    internal class TableStore<T> : StoreBase<T> where T : IDt, new()
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        private static string DbName => Common.AppSettings.DataFolder + Common.SharedState.TempSaveDir + Common.Eb.Bg;

        /// <summary>
        /// 构造方法
        /// </summary>
        public TableStore() : base(DbName)
        {
        }
    }

    /// <summary>
    /// Front for TableStore&lt;T&gt;; each call builds a new store on the same file.
    /// </summary>
    internal class TableDataAccess
    {
        private static readonly object Obj = new object();

        /// <summary>
        /// 新增一条记录
        /// </summary>
        /// <param name="model"></param>
        internal void Insert<T>(T model) where T : IDt, new()
        {
            new TableStore<T>().Add(model);
        }

        /// <summary>
        /// 新增多条记录
        /// </summary>
        /// <param name="lists"></param>
        internal void InsertBulk<T>(List<T> lists) where T : IDt, new()
        {
            if (lists == null || lists.Count == 0) return;
            // Bulk inserts from this front run one at a time across all T; single inserts and
            // updates skip this lock.
            lock (Obj)
            {
                new TableStore<T>().Add(lists);
            }
        }

        /// <summary>
        /// 更新多条记录
        /// </summary>
        /// <param name="lists"></param>
        internal void Update<T>(List<T> lists) where T : IDt, new()
        {
            // Empty or null lists return early, before the store is built.
            if (lists == null || lists.Count == 0) return;
            new TableStore<T>().Update(lists);
        }

        internal List<T> GetList<T>() where T : IDt, new()
        {
            return new TableStore<T>().GetList();
        }
    }
}
