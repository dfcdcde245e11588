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

        /// <summary>
        /// Copies every crawl field into the static AppSettings. The run reads only these values,
        /// so this must happen before the crawl starts.
        /// </summary>
        internal static void ApplySettings(CrawlConfig m)
        {
            // 上一次停止下载（AppSettings.E1）留下的停止标志，在新的一次开始时清除
            AppSettings.IsStopped = false;
            AppSettings.MaxDepth = m.A9;
            // Text separated by '|' becomes a list, one entry per part.
            AppSettings.Domains = m.A2.StringToList(new[] { '|' });
            AppSettings.DownloadExternalLinks = m.A7;

            // A2, C3 and B2 take config values only when ExportOptions.A19 is set. Otherwise they
            // are reset so a previous run's values never carry over.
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

            AppSettings.ExcludeWords = m.A3.StringToList(new[] { '|' });
            AppSettings.ImageExcludeWords = m.A8.StringToList(new[] { '|' });
            AppSettings.MaxPages = m.A11;
            AppSettings.PageEncoding = m.A4;
            AppSettings.LinkSelectors = m.A12;
            AppSettings.ImageSelectors = m.A13;
            AppSettings.SrcsetSelectors = m.A14;
            AppSettings.ScriptSelectors = m.A15;
            AppSettings.D1 = m.A16;
            AppSettings.D2 = m.A17;
            AppSettings.D2A = m.A17A;
            AppSettings.D3 = m.A18;
            AppSettings.SaveFolder = m.A19;
            AppSettings.C2 = m.A20.StringToList(new[] { '|' });
            AppSettings.C4 = m.A21;
            AppSettings.PageExtension = m.A22;
            // These use StringToList without '|', and three of them become sets.
            AppSettings.DocumentExtensions = m.A23.StringToList().ToHashSetNew();
            AppSettings.UnparsedPrefixes = m.A25.StringToList();
            AppSettings.ImageExtensions = m.A26.StringToList().ToHashSetNew();
            AppSettings.PreloadRels = m.A28.StringToList().ToHashSetNew();
            AppSettings.IncludeCustomFiles = m.A29;
            AppSettings.CurrentMode = m.A30;
            AppSettings.TimeoutSeconds = m.A31;
            // Each pair is stored as a two-element array in field order, for example A36 then A37.
            AppSettings.G14 = [m.A36, m.A37];
            AppSettings.G15 = [m.A38, m.A39];
            AppSettings.G16 = [m.A40, m.A41];
            AppSettings.DownloadBackgroundImages = m.A42;
        }
    }
}
