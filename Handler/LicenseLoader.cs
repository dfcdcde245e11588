using DwrUtility;
using LiteDB;
using Tool.Common;
using Tool.Models;
using System;
using System.IO;

namespace Tool.Handler
{
    internal class LicenseLoader
    {
        internal static void ApplyStoredLicense()
        {
            string LitePath = AppSettings.SaveRoot + AppConstants.Gs;
            var AccountId = ReadStoredGuid(LitePath);
            // GlobalFlags.A20 is left unchanged when nothing valid is stored or the stored id is
            // empty.
            if (AccountId == null)
            {
                return;
            }
            if (AccountId == Guid.Empty)
            {
                return;
            }
            GlobalFlags.A20 = ReadStoredGuid(LitePath);
        }

        /// <summary>
        /// Returns null for a blank path, a missing file, a missing record 1, or any exception
        /// while opening or decrypting.
        /// </summary>
        internal static Guid? ReadStoredGuid(string p)
        {
            if (p.IsWhiteSpace() || !File.Exists(p))
            {
                return null;
            }

            try
            {
                // The database password is AppConstants.Id, the same key used to decrypt the
                // value.
                using var LiteDatabase = new LiteDatabase(new ConnectionString { Filename = p, Password = AppConstants.Id });
                var H = LiteDatabase.GetCollection<LicenseRecord>(CollectionNames.Cm).FindById(1);
                if (H == null)
                {
                    return null;
                }
                try
                {
                    if (Guid.TryParse(Encryption.Decrypt(H.Value, AppConstants.Id), out var Id) || H.Aid == Id)
                    {
                        return Id;
                    }

                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
