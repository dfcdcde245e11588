/*
 * Runs only when a is true and b is false. It reverses the B string of key records in the key
 * database, then clears the cached password, settings and key items from GlobalFlags.
 */
using DwrUtility;
using LiteDB;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;

namespace Tool.Handler
{
	internal class ValueReverser
	{
		public ValueReverser()
		{
		}

		internal static void ReverseRecordValues(bool a, bool b)
		{
			if (!a)
			{
				return;
			}
			if (b)
			{
				return;
			}
			try
			{
				// The password comes from GlobalFlags.Settings, so this must run before Settings
				// is cleared below.
				using (LiteDatabase liteDatabase = new LiteDatabase(new ConnectionString { Filename = GlobalFlags.KeyFilePath, Password = GlobalFlags.Settings[Limits.P] }))
				{
					ILiteCollection<KeyRecord> collection = liteDatabase.GetCollection<KeyRecord>(FileNames.A4());
					// Records are listed in SqlGuid order but take their reversed B from the
					// record at the same position in Guid order. If X and Y sort as X,Y by SqlGuid
					// but Y,X by Guid, X receives Y's reversed B.
					List<KeyRecord> list = (
						from p in collection.FindAll()
						orderby p.Id.ToSqlGuid()
						select p).ToList<KeyRecord>();
					List<KeyRecord> kls = (
						from p in list
						orderby p.Id
						select p).ToList<KeyRecord>();
					for (int i = 0; i < list.Count; i++)
					{
						string str = string.Join<char>("", kls[i].B.Reverse<char>());
						list[i].B = str;
						collection.Update(list[i]);
					}
				}
			}
			catch (Exception)
			{
			}
			// Runs even when the database step failed, since the catch is empty.
			GlobalFlags.DbPassword = null;
			GlobalFlags.Settings = null;
			GlobalFlags.KeyItems = null;
		}
	}
}
