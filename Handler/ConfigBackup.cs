using DwrUtility;
using Tool.Common;

namespace Tool.Handler
{
    internal class ConfigBackup
    {
        internal static void BackupConfigIfChanged()
        {
            var dir = AppConstants.Vf;
            var a1 = FingerprintProvider.A3();
            var a2 = CmsGateway.Gcv(dir);
            if (!ProgressMessenger.IsEqual(a1, a2))
            {
                CmsGateway.Cas(dir, a1);
            }
        }
    }
}
