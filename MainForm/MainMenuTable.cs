using System.Windows.Forms;
using System.Collections.Generic;
using ZalmenexUtility;
using ZalmenexUi.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// Builds the menu table for the main form.
    /// </summary>
    static class MainMenuTable
    {

        /// <summary>
        /// Each ToolMenuEntry ties a menu item to its page type and a factory making a fresh page control;
        /// factories defer creation until the item is used.
        /// </summary>
        internal static MenuRegistry Load(MainWindow self)
        {
            var ms = new List<ToolMenuEntry>();
            // Each entry pairs a menu item with its download mode, and the factory builds a new
            // page every time it is called.
            ms.Add(new ToolMenuEntry(self.menuSiteAll, DownloadMode.SiteDownload, () => new Smn()));
            ms.Add(new ToolMenuEntry(self.menuPageBatch, DownloadMode.BatchPageDownload, () => new Pbh()));
            ms.Add(new ToolMenuEntry(self.menuSiteBatch, DownloadMode.BatchSiteDownload, () => new Sbt()));
            ms.Add(new ToolMenuEntry(self.menuSiteImage, DownloadMode.SiteImageDownload, () => new SiteImageDownloadForm()));
            ms.Add(new ToolMenuEntry(self.diGenerateLink, DownloadMode.GenerateSiteUrls, () => new UrlEntryPanel()));
            ms.Add(new ToolMenuEntry(self.diDealLink, DownloadMode.CheckDeadLinks, () => new Sdl()));
            ms.Add(new ToolMenuEntry(self.diExtractLink, DownloadMode.ExtractFileLinks, () => new FileLinkExtractPanel()));
            ms.Add(new ToolMenuEntry(self.diGeneLink, DownloadMode.DownloadLinkBuilder, () => new DownloadLinkGeneratorPanel()));
            ms.Add(new ToolMenuEntry(self.diDownFile, DownloadMode.BatchFileDownload, () => new UrlImportPanel()));
            ms.Add(new ToolMenuEntry(self.diIntegrity, DownloadMode.GenerateVerifyCode, () => new IntegrityCodePanel()));
            ms.Add(new ToolMenuEntry(self.diIncludeLink, DownloadMode.ExportBaiduUrls, () => new IndexedUrlExportPanel()));
            ms.Add(new ToolMenuEntry(self.diExtractJson, DownloadMode.ExtractFileJson, () => new JsonFieldExtractPanel()));

            // Menu items that open a form rather than a page.
            var fms = new List<FormMenuEntry>();
            // Form entries carry no download mode; they only open a window.
            fms.Add(
                new FormMenuEntry(self.menuClean, () => new ClearCacheForm())
            );

            fms.Add(
                new FormMenuEntry(self.menuOpt, () => new SettingsForm())
            );


            fms.Add(
                new FormMenuEntry(self.miReg, () => new Rsw())
           );

            fms.Add(
            new FormMenuEntry(self.miUserCenter, () => new MemberCenterForm())
            );

            fms.Add(
                new FormMenuEntry(self.miJonUs, () => new AboutForm())
            );

            fms.Add(
                new FormMenuEntry(self.miUpgrade, () => new UpgradeForm(false))
);


            // Pages and forms are kept in separate lists of the registry.
            return new MenuRegistry
            {
                Mms = ms,
                Fms = fms

            };

        }



    }
}
