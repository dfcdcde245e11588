/*
 * Stores T records in the Qk.Df file under DataFolder and TempSaveDir. UrlDataAccess is the entry
 * point: each method builds a new UrlStore, delegates to StoreBase and drops the success result.
 * InsertBulk also holds one static lock shared by every T, on top of StoreBase's per-type lock.
 * Upserts sends a list through StoreBase.Upsert, which updates rows whose _id is stored and
 * inserts the rest.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using LiteDB;
using Tool.Common;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class UrlStore<T> : StoreBase<T> where T : IDu, new()
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        private static string DbName => Common.AppSettings.DataFolder + Common.SharedState.TempSaveDir + "/" + Common.Qk.Df;

        /// <summary>
        /// 构造方法
        /// </summary>
        public UrlStore() : base(DbName)
        {
        }
    }

    internal class UrlDataAccess
    {
        /// <summary>
        /// Static in a non-generic class, so this single lock serializes bulk inserts of every
        /// record type.
        /// </summary>
        private static readonly object Obj = new object();

        internal void Trancate<T>() where T : IDu, new()
        {
            // Empties only T's collection; other collections in the same file remain.
            new UrlStore<T>().Trancate();
        }

        internal void Upserts<T>(List<T> lists) where T : IDu, new()
        {
            if (lists == null || lists.Count == 0) return;
            new UrlStore<T>().Upsert(lists);
        }

        /// <summary>
        /// 新增多条记录
        /// </summary>
        /// <param name="lists"></param>
        internal void InsertBulk<T>(List<T> lists) where T : IDu, new()
        {
            if (lists == null || lists.Count == 0) return;
            lock (Obj)
            {
                new UrlStore<T>().Add(lists);
            }
        }

        /// <summary>
        /// 更新多条记录
        /// </summary>
        /// <param name="lists"></param>
        internal void Updates<T>(List<T> lists) where T : IDu, new()
        {
            // This method has no guard, but StoreBase.Update returns true for a null or empty list
            // without opening the file.
            new UrlStore<T>().Update(lists);
        }

        internal List<T> GetList<T>() where T : IDu, new()
        {
            return new UrlStore<T>().GetList();
        }
    }
}
