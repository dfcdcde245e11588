using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class SettingsApplier
    {
        /// <summary>
        /// 主窗体的调用形式（JobPreparer.Scs）。
        /// </summary>
        internal static void Scs(CrawlConfig m) => ApplySettings(m);

        internal static void ApplySettings(CrawlConfig m)
        {
            // 上一次停止下载（CancelState.E1）留下的停止标志，在新的一次开始时清除
            AppSettings.IsStopped = false;
            AppSettings.E4 = m.A9;
            AppSettings.A5 = m.A2.StringToList(new[] { '|' });
            AppSettings.A1 = m.A7;

            if (ExportOptions.A19)
            {
                AppSettings.A2 = m.A10.StringToList(new[] { '|' });
                AppSettings.C3 = m.A6;
                AppSettings.B2 = m.A5;
            }
            else
            {
                AppSettings.A2 = [];
                AppSettings.C3 = MetaDefaults.Ua;
                AppSettings.B2 = "";
            }

            AppSettings.E5 = m.A3.StringToList(new[] { '|' });
            AppSettings.A3 = m.A8.StringToList(new[] { '|' });
            AppSettings.A4 = m.A11;
            AppSettings.B1 = m.A4;
            AppSettings.B3 = m.A12;
            AppSettings.B4 = m.A13;
            AppSettings.B5 = m.A14;
            AppSettings.C1 = m.A15;
            AppSettings.D1 = m.A16;
            AppSettings.D2 = m.A17;
            AppSettings.D2A = m.A17A;
            AppSettings.D3 = m.A18;
            AppSettings.D4 = m.A19;
            AppSettings.C2 = m.A20.StringToList(new[] { '|' });
            AppSettings.C4 = m.A21;
            AppSettings.C5 = m.A22;
            AppSettings.DocumentExtensions = m.A23.StringToList().ToHashSetNew();
            AppSettings.G4 = m.A25.StringToList();
            AppSettings.ImageExtensions = m.A26.StringToList().ToHashSetNew();
            AppSettings.G7 = m.A28.StringToList().ToHashSetNew();
            AppSettings.IncludeCustomFiles = m.A29;
            AppSettings.CurrentMode = m.A30;
            AppSettings.G10 = m.A31;
            AppSettings.G14 = [m.A36, m.A37];
            AppSettings.G15 = [m.A38, m.A39];
            AppSettings.G16 = [m.A40, m.A41];
            AppSettings.G17 = m.A42;
        }
    }
}
