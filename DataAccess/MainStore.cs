/*
 * Stores T records in the DmDbFile LiteDB file under DataFolder and TempSaveDir, and adds removal
 * by integer _id and filtering by ResourceType to what StoreBase offers. MainDataAccessor wraps
 * the store: each call builds a fresh MainStore, and null results become empty lists. Bulk inserts
 * also pass through one lock shared by all record types. Deletes go through Delete<T>, which keeps
 * only ids that match stored records before calling MainStore.Delete. MainStore.Delete then judges
 * success by comparing the number removed with the number of ids passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using Tool.Common;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class MainStore<T> : StoreBase<T>
        where T : IDm, new()
    {
        /// <summary>
        /// 数据库文件名
        /// </summary>
        private static string DbName => Common.AppSettings.DataFolder + Common.SharedState.TempSaveDir + Common.PathNames.DmDbFile;

        /// <summary>
        /// 构造方法
        /// </summary>
        public MainStore() : base(DbName)
        {
        }

        /// <summary>
        /// Returns true only if the count LiteDB reports as deleted equals list.Count, so a
        /// repeated or absent id makes it false. An exception also gives false through
        /// StoreBase.Db.
        /// </summary>
        public bool Delete(List<int> list)
        {
            var ids = list.Select(p => new BsonValue(p)).ToArray();

            return Db(db =>
            {
                var rt = db.DeleteMany(Query.In("_id", ids));
                return rt == list.Count;
            });
        }


        /// <summary>
        /// 根据类型返回数据列表
        /// </summary>
        /// <param name="typeEnum"></param>
        /// <returns></returns>
        internal List<T> GetListByTypeEnum(ResourceType typeEnum)
        {
            var type = (int)typeEnum;
            // Matches records whose field named by Qk.Ne holds the enum's integer value; an
            // exception makes this return null.
            return Db(db => db.Find(Query.EQ(Qk.Ne, type)).ToList());
        }
    }

    internal class MainDataAccessor
    {
        /// <summary>
        /// Static in a non-generic class, so one lock covers every T; it is held in addition to
        /// StoreBase's per-type lock.
        /// </summary>
        private static readonly object Obj = new object();

        /// <summary>
        /// 新增多条记录
        /// </summary>
        /// <param name="lists"></param>
        internal void InsertBulk<T>(List<T> lists) where T : IDm, new()
        {
            if (lists == null || lists.Count == 0) return;
            lock (Obj)
            {
                new MainStore<T>().Add(lists);
            }
        }

        internal List<T> GetList<T>() where T : IDm, new()
        {
            return new MainStore<T>().GetList() ?? new List<T>();
        }

        internal bool DeleteBulk<T>(List<T> lists) where T : IDm, new()
        {
            if (lists == null || lists.Count == 0) return true;
            // Only each record's _id is used; the records' other values play no part in the
            // delete.
            var ids = lists.Select(p => p._id).ToList();
            return Delete<T>(ids);
        }

        internal bool Delete<T>(List<int> ids) where T : IDm, new()
        {
            if (ids == null || ids.Count == 0) return true;
            var data = new MainStore<T>();
            var list = data.GetList();
            // Keeps each requested id that exists in the store, once. For example, ids [3, 3, 9]
            // against stored _ids 3 and 5 give [3], so MainStore.Delete's count check expects
            // exactly one removal.
            var temp = ids.Join(list, p => p, p => p._id, (p, q) => p).Distinct().ToList();
            // When no requested id is stored, there is nothing to remove, and the call counts as
            // success without opening the database again.
            return temp.Count <= 0 || data.Delete(temp);
        }

        internal List<TempFileInfo> GetListByTypeEnum(ResourceType typeEnum)
        {
            var list = new MainStore<TempFileInfo>().GetListByTypeEnum(typeEnum);
            // Orders records newest CreateDate first; a null result from a failed query becomes an
            // empty list.
            return list == null ? new List<TempFileInfo>() : list.OrderByDescending(p => p.CreateDate).ToList();
        }
    }
}
