/*
 * Opens the key file as a password-protected LiteDB database and returns its key records sorted by
 * Id. Returns null when the file is absent or anything fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DwrUtility;
using LiteDB;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class KeyListReader
    {
        internal static List<KeyRecord> GetKeyList()
        {
            if (!FileCheck.Fe(GlobalFlags.KeyFilePath))
            {
                return null;
            }

            try
            {
                // The password is the settings entry at Limits.P, so Settings must already be
                // loaded. A null or short Settings throws here and ends in the catch.
                using (var db = new LiteDatabase(new ConnectionString { Filename = GlobalFlags.KeyFilePath, Password = GlobalFlags.Settings[Limits.P] }))
                {
                    // Ids are sorted after conversion with ToSqlGuid, not by their plain value.
                    return db.GetCollection<KeyRecord>(FileNames.A4()).FindAll().OrderBy(p => p.Id.ToSqlGuid()).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
