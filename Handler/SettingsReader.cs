/*
 * Reads the first record of the settings LiteDB file, opened with GlobalFlags.DbPassword, and
 * deserializes its S text into a string array. Returns null when the file is missing, the record
 * or its text is blank, or opening or reading fails, as with a wrong password.
 */
using System;
using System.Linq;
using LiteDB;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class SettingsReader
    {
        internal static string[] GetSettings()
        {
            if (!FileCheck.Fe(GlobalFlags.SettingsFilePath))
            {
                return null;
            }

            try
            {
                using (var db = new LiteDatabase(new ConnectionString { Filename = GlobalFlags.SettingsFilePath, Password = GlobalFlags.DbPassword }))
                {
                    // Only the first record counts; any further records are ignored.
                    var record = db.GetCollection<SettingsRecord>(FileNames.A3()).FindAll().FirstOrDefault();
                    if (string.IsNullOrWhiteSpace(record?.S))
                    {
                        return null;
                    }

                    return ProgressMessenger.ToDeserialize<string[]>(record.S);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
