/*
 * Extension methods for LiteDatabase that work on the collection LiteDB names after T. GetList
 * loads a whole collection into a list, optionally filtered by an expression. Insert and Update
 * pass the document id explicitly. GetKeyValue finds that id by scanning T's properties through a
 * type description provider, which also brings in attributes from a MetadataType class. KaMiDa
 * reads and writes through these methods inside its own Db helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using LiteDB;

namespace Tool.DataAccess
{
    internal static class Re
    {
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="predicate">表达式条件</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        internal static List<T> GetList<T>(this LiteDatabase db, Expression<Func<T, bool>> predicate = null)
        {
            // ToList runs the query at once, so the list stays usable after the caller disposes
            // the database.
            if (predicate == null)
                return db.GetCollection<T>().FindAll().ToList();
            return db.GetCollection<T>().Find(predicate).ToList();
        }

        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="db"></param>
        /// <param name="m"></param>
        /// <typeparam name="T"></typeparam>
        internal static void Insert<T>(this LiteDatabase db, T m)
        {
            // The id comes from the value itself, so LiteDB stores the document under that key
            // instead of generating one.
            var id = GetKeyValue(m);
            db.GetCollection<T>().Insert(id, m);
        }
        
        
        

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="db"></param>
        /// <param name="m"></param>
        /// <typeparam name="T"></typeparam>
        internal static bool Update<T>(this LiteDatabase db, T m)
        {
            var id = GetKeyValue(m);
            // Returns false when no document has that id.
            return db.GetCollection<T>().Update(id, m);
        }
        
        
        

        /// <summary>
        /// 通过attribute获取Key的值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static BsonValue GetKeyValue<T>(T obj)
        {
            // typeof(T) is the static type at the call site, so a subclass passed as its base type
            // is scanned as the base.
            var type = typeof(T);
            // The provider merges in attributes declared on a class named by [MetadataType], so a
            // [Key] placed there is seen here.
            var provider = new AssociatedMetadataTypeTypeDescriptionProvider(type);
            var typedescriptor = provider.GetTypeDescriptor(type);
            if (typedescriptor == null) return null;
            object key = null;
            PropertyDescriptor[] ps = typedescriptor.GetProperties().Cast<PropertyDescriptor>().ToArray();
            foreach (var po in ps)
            {
                //判断是否Id字段
                if (string.Equals(po.Name, "id", StringComparison.OrdinalIgnoreCase))
                {
                    key = po.GetValue(obj);
                    break;
                }
                //按特性判断
                bool IsKey = false;
                foreach (Attribute o in po.Attributes)
                {
                    if (o is KeyAttribute)
                    {
                        IsKey = true;
                        break;
                    }
                }

                if (IsKey == true)
                {
                    key = po.GetValue(obj);
                    break;
                }
            }
            // Returns null when no property qualifies or the chosen property's value is null.
            if (key != null) return new BsonValue(key);
            return null;
        }
    }
}
