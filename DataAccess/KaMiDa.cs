/*
 * Keeps D23 and D24 rows in one LiteDB file at DataFolder plus Qk.Fx. The two Db helpers open and
 * dispose the database on every call, and reads go through the Re extension methods. AddKaMi
 * stores a key and salt as a new D23 row, but only after Check<D23> confirms that a freshly
 * generated MassTransit NewId sorts above the highest Id already stored. GetKaMi and GetServer
 * each return the row whose Id sorts highest as a SqlGuid.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using DwrUtility;
using LiteDB;
using MassTransit;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class KaMiDa
    {
        // 数据库连接字符串
        private static readonly string ConnString = $"{Common.AppSettings.DataFolder}{Common.Qk.Fx}";

        #region _conn

        /// <summary>
        /// Each call opens the file afresh and disposes it when func returns, so func must read
        /// everything it needs before returning, as Get does with FirstOrDefault.
        /// </summary>
        protected T Db<T>(Func<LiteDatabase, T> func)
        {
            using (var db = new LiteDatabase(ConnString))
            {
                return func.Invoke(db);
            }
        }

        protected void Db(Action<LiteDatabase> action)
        {
            using (var db = new LiteDatabase(ConnString))
            {
                action.Invoke(db);
            }
        }

        #endregion


        /// <summary>
        /// 检查id是否正确
        /// 每次生成的id，与库里最大的大，与新生成的相比，小则通过，大则抛弃
        /// </summary>
        /// <returns></returns>
        private bool Check<T>()
            where T : IId
        {
            // 库里最大的id
            var dbId = Db(db => Re.GetList<T>(db).Select(p => p.Id.ToSqlGuid()).OrderByDescending(p => p).FirstOrDefault());

            // default(SqlGuid) has IsNull set, so an empty table skips the comparison and Check
            // passes.
            if (!dbId.IsNull)
            {
                // 新生成的id
                var newId = MassTransit.NewId.NextGuid().ToSqlGuid();
                // 组装新列表
                var tempList = new List<SqlGuid>();
                tempList.Add(dbId.Value);
                tempList.Add(newId);
                // This takes the larger of the two under SqlGuid ordering, which compares the last
                // six bytes first. When the stored Id sorts above the new one, maxId is the stored
                // value and Check returns false.
                var maxId = tempList.OrderByDescending(p => p).FirstOrDefault();

                // 库中id比新生成的大则抛弃
                if (maxId != newId)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 新增记录
        /// </summary>
        /// <param name="key">校验key</param>
        /// <param name="salt">加密盐</param>
        /// <returns></returns>
        internal bool AddKaMi(string key, string salt)
        {
            // When the check fails, nothing is written and the method returns false. Otherwise a
            // new row is added beside earlier ones, and Re.Insert takes its document id from a
            // property named Id or marked [Key].
            if (!Check<D23>()) return false;
            var row = new D23
            {
                K = key,
                S = salt
            };
            Db(db => { db.Insert(row); });
            return true;
        }

        /// <summary>
        /// 获取当前的机器码
        /// </summary>
        /// <returns></returns>
        internal D23 GetKaMi()
        {
            return Get<D23>();
        }

        internal D24 GetServer()
        {
            return Get<D24>();
        }

        /// <summary>
        /// Loads the whole collection, sorts it in memory by Id as SqlGuid and returns the top row,
        /// or default when the table is empty.
        /// </summary>
        private T Get<T>()
            where T : IId
        {
            return Db(db =>
            {
                var row = Re.GetList<T>(db).OrderByDescending(p => p.Id.ToSqlGuid()).FirstOrDefault();
                return row;
            });
        }
    }
}
