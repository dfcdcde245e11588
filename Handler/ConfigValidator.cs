/*
 * Builds a DES key from single pieces picked out of the settings array and uses it to decrypt
 * another entry into GlobalFlags.ConfigValue. Some pieces come from MD5 hashes of entries and
 * others straight from entries. Any failure leaves ConfigValue as it was.
 */
using System;
using System.Collections.Generic;
using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class ConfigValidator
    {
        internal static void ValidateAndLoadConfig(string[] values)
        {
            if (values == null)
            {
                return;
            }

            // Arrays shorter than 15 are ignored, so ConfigValue keeps its previous value.
            if (values.Length < 15)
            {
                return;
            }

            try
            {
                // Each piece is a Substring of length Limits.LimitOne at the given offset. The
                // order of the eight pieces fixes the key, so reordering them changes the
                // decryption result.
                var list = new List<string>
                {
                    values[Limits.LimitOne].ToMd5().Substring(Limits.OffsetTwo, Limits.LimitOne),
                    values[Limits.U].ToMd5().Substring(Limits.IndexSecond, Limits.LimitOne),
                    values[Limits.P].ToMd5().Substring(Limits.P, Limits.LimitOne),
                    values[Limits.E + Limits.OffsetTwo].Substring(Limits.E, Limits.LimitOne),
                    values[Limits.IndexSecond].Substring(Limits.LimitTwo, Limits.LimitOne),
                    values[Limits.IndexFirst].Substring(Limits.U, Limits.LimitOne),
                    values[Limits.E + Limits.Q].Substring(Limits.P, Limits.LimitOne),
                    values[Limits.W].Substring(Limits.LimitTwo, Limits.LimitOne)
                };
                var key = string.Join("", list);
                // An index past the end, a short entry, a failed decryption or a failed parse all
                // throw before the assignment. The catch swallows them, so ConfigValue is then
                // unchanged.
                GlobalFlags.ConfigValue = EncryptionHelper.DecryptDes(values[Limits.IndexSecond + Limits.W], key).ToInt();
            }
            catch (Exception)
            {
            }
        }
    }
}
