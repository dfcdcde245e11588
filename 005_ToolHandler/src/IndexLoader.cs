using DwrUtility;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    internal class IndexLoader
    {
        internal static void LoadIndex()
        {
            AppContext.IndentConfig = new SettingsStore<ConversionSettings>().Get();
        }
    }
}
