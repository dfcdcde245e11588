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
            // Replaces the settings that UrlComparers and other readers see through SharedState.
            SharedState.IndentConfig = new SettingsStore<SiteSettings>().Get();
        }
    }
}
