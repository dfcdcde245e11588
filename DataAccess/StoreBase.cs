/*
 * Base for LiteDB stores that each map one record type T to one file. Every operation goes through
 * Db, which takes a lock shared by all stores of the same T and opens the file in Shared mode. Db
 * then runs the work against T's collection and disposes the database, so nothing stays open
 * between calls. Exceptions are logged and turned into defaults, which the public methods read as
 * failure: a null list becomes an empty one, and false or a count mismatch becomes false. Ids are
 * ints kept in _id and written back into records on insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LiteDB;
using Tool.Common;
using Tool.Models;

namespace Tool.DataAccess
{
    internal abstract class StoreBase<T>
        where T : IRecord, new()
    {
        /// <summary>
        /// Static in a generic class, so there is one lock per closed type T. It is shared by every
        /// subclass store for that T, whatever its file, while stores of different T are not
        /// serialized against each other.
        /// </summary>
        private static readonly object Obj = new object();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="connectionString">表名，文件名</param>
        protected StoreBase(string connectionString)
        {
            ConnectionString = connectionString;
            // ConnectionString holds only the file path; Db adds Shared mode when it opens the
            // file.
            connectionString.CreateDirByFilePath();
        }

        private string ConnectionString { get; }

        #region base

        public void Db(Action<ILiteCollection<T>> action)
        {
            lock (Obj)
            {
                // Shared: stores of other types on the same file may open it at the same time.
                using (var db = new LiteDatabase(new ConnectionString { Filename = ConnectionString, Connection = ConnectionType.Shared }))
                {
                    var collection = db.GetCollection<T>();
                    try
                    {
                        // Any exception from the action is written to the log and goes no further.
                        action.Invoke(collection);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.Message, ex);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// On an exception this logs it and returns default: false for bool, 0 for int, null for
        /// lists and records.
        /// </summary>
        public TReturn Db<TReturn>(Func<ILiteCollection<T>, TReturn> func)
        {
            // The database is disposed when this returns, so func must materialize its result, as
            // GetList does with ToList.
            lock (Obj)
            {
                using (var db = new LiteDatabase(new ConnectionString { Filename = ConnectionString, Connection = ConnectionType.Shared }))
                {
                    var collection = db.GetCollection<T>();
                    try
                    {
                        return func.Invoke(collection);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.Message, ex);
                        return default;
                    }
                }
            }
        }

        #endregion

        #region 单查

        /// <summary>
        /// 根据Id单查
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T Get(BsonValue id)
        {
            // Returns null when no document has that id or the lookup throws.
            return Db(db => db.FindById(id));
        }

        #endregion

        #region 多查

        public List<T> GetList()
        {
            var dt = Db(db =>
            {
                var list = db.FindAll();
                return list.ToList();
            });
            // A null here comes only from a logged exception, so callers cannot tell a failed read
            // from an empty store.
            return dt ?? new List<T>();
        }

        #endregion

        #region 新增

        public bool Add(T m)
        {
            // A null record counts as success, with nothing written.
            if (m == null) return true;
            return Db(db =>
            {
                // Insert returns the generated id as a BsonValue; it is cast to int and stored on
                // the record so later Update calls find it.
                m._id = (int) db.Insert(m);
                return m._id > 0;
            });
        }

        public bool Add(List<T> list)
        {
            if (list == null || list.Count == 0) return true;
            // Distinct uses T's equality, which is by reference unless T overrides it. For [a, a,
            // b], two rows go in, in batches of up to 5000, and success needs exactly two
            // inserted.
            var row = list.Distinct().ToList();
            var del = Db(db => db.InsertBulk(row, 5000));
            return del == row.Count;
        }

        #endregion

        #region 更新

        public bool Update(T m)
        {
            if (m == null) return true;
            // Returns false when no stored document has m._id.
            return Db(db => db.Update(m._id, m));
        }

        public bool Update(List<T> list)
        {
            if (list == null || list.Count == 0) return true;
            var row = list.Distinct().ToList();
            var del = Db(db => db.Update(row));
            return del == row.Count;
        }

        #endregion

        #region 新增或更新

        public bool Upsert(T m)
        {
            if (m == null) return true;
            return Db(db =>
            {
                // A positive _id is treated as an existing document; if no document has that id,
                // Update returns false and nothing is inserted.
                if (m._id > 0) return db.Update(m);
                m._id = (int) db.Insert(m);
                return m._id > 0;
            });
        }

        public bool Upsert(List<T> list)
        {
            if (list == null || list.Count == 0) return true;
            var row = list.Distinct().ToList();
            var len = Db(db =>
            {
                T def = default;
                // Loads every stored document so each row can be sorted into update or insert in
                // memory.
                var allList = db.FindAll().ToList();


                // Rows whose _id matches a stored document are updated and the rest inserted. With
                // stored _ids 1 and 2 and rows with _ids 2, 0 and 7, row 2 is updated while rows 0
                // and 7 are inserted.
                var UpdateList = row.Join(allList, p => p._id, p => p._id, (p, q) => new {p, q}).Where(m => !Equals(m.q, def)).Select(m => m.p).ToList();
                var InsertList = row.GroupJoin(UpdateList, ls => ls._id, ud => ud._id, (ls, temp) => new {ls, temp}).Where(a => !a.temp.Any()).Select(a => a.ls).ToList();

                var count = 0;
                if (InsertList.Count > 0)
                {
                    InsertList.ForEach(p =>
                    {
                        // Row 7 in that example is reset to 0, so LiteDB assigns a fresh id
                        // instead of keeping an _id that no stored document has.
                        if (p._id > 0) p._id = 0;
                    });
                    count += db.InsertBulk(InsertList, 5000);
                }

                if (UpdateList.Count > 0)
                {
                    count += db.Update(UpdateList);
                }

                return count;
            });
            // An exception yields 0 here, so success needs inserts plus updates to equal the
            // distinct row count.
            return len == row.Count;
        }

        #endregion

        #region 删除

        public bool Delete(BsonValue id)
        {
            return Db(db => db.Delete(id));
        }

        #endregion

        #region 清空数据库

        public int Trancate()
        {
            // Returns how many documents were removed; an exception also gives 0.
            return Db(db => db.DeleteMany(p => true));
        }

        #endregion

        #region 清空后插入

        public bool Upone(T m)
        {
            if (m == null) return false;
            return Db(db =>
            {
                // Both steps run on the same open database, leaving exactly one document when the
                // insert succeeds. Unlike Add, a null record returns false.
                db.DeleteMany(p => true);
                m._id = (int) db.Insert(m);
                return m._id > 0;
            });
        }

        #endregion
    }
}
