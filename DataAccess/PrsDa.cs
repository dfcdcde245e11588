/*
 * Prs opens the LiteDB file c with password p, inserts into collection t one Prs record with a new
 * random Guid as Id and s as S, then disposes the database.
 */
using System;
using LiteDB;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class PrsDa
    {
        internal void Prs(string s, string c, string p, string t)
        {
            using (var r = new LiteDatabase(new ConnectionString { Filename = c, Password = p }))
            {
                r.GetCollection<Prs>(t).Insert(new Prs
                {
                    Id = Guid.NewGuid(),
                    S = s
                });
            }
        }
    }
}
