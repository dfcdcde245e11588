/*
 * Sets global file paths under the data folder, derives the settings database password from
 * GlobalFlags.MachineSeed, then loads the settings array and key list and validates them. The
 * order matters: SettingsReader needs SettingsFilePath and DbPassword, and KeyListReader takes its
 * password from Settings, so Settings must be loaded before the key list.
 */
using System.Linq;
using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class AppInitializer
    {
        internal static void InitializeSettings()
        {
            GlobalFlags.BaseDirectory = AppSettings.DataFolderTrimmed;
            GlobalFlags.SettingsFilePath = GlobalFlags.BaseDirectory + "/" + FileNames.A1();
            GlobalFlags.KeyFilePath = GlobalFlags.BaseDirectory + "/" + FileNames.A2();
            GlobalFlags.MachineSeed = FilePaths.Dei;
            // Takes seven characters of the seed's MD5 text, starting at offset 12; the next line
            // reverses them to form the settings database password.
            var text = EncryptionHelper.Md5(GlobalFlags.MachineSeed, null).Substring(12, 7);
            GlobalFlags.DbPassword = string.Join("", text.Reverse());
            GlobalFlags.Settings = SettingsReader.GetSettings();
            GlobalFlags.KeyItems = KeyListReader.GetKeyList();
            ConfigValidator.ValidateAndLoadConfig(GlobalFlags.Settings);
            // LastTicks only moves forward. The stored value at Settings[Limits.LimitTwo] replaces
            // it only when larger, and a null or too short array leaves it unchanged.
            var num = GlobalFlags.Settings != null && GlobalFlags.Settings.Length > Limits.LimitTwo ? GlobalFlags.Settings[Limits.LimitTwo].ToLong() : 0L;
            if (GlobalFlags.Settings != null && GlobalFlags.Settings.Length > Limits.LimitTwo && num > GlobalFlags.LastTicks)
            {
                GlobalFlags.LastTicks = num;
            }
        }
    }
}
