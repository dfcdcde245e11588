using System.Windows.Forms;
using System.Collections.Generic;
using ZalmenexUtility;
using ZalmenexUi.Forms;
using Tool.Common;
using Tool.Models;
using Wa = Tool.Common.FormTexts;

namespace Tool.MainForm
{
    /// <summary>
    /// Builds the menu table for the main form.
    /// </summary>
    static class MfForm
    {

        /// <summary>
        /// Each Mm ties a menu item to its page type and a factory making a fresh page control;
        /// factories defer creation until the item is used.
        /// </summary>
        internal static Mf Load(Mfm self)
        {
            var ms = new List<ToolMenuEntry>();
            ms.Add(new ToolMenuEntry(self.menuSiteAll, Dte.SiteDownload, () => new Smn()));
            ms.Add(new ToolMenuEntry(self.menuPageBatch, Dte.BatchPageDownload, () => new Pbh()));
            ms.Add(new ToolMenuEntry(self.menuSiteBatch, Dte.BatchSiteDownload, () => new Sbt()));
            ms.Add(new ToolMenuEntry(self.menuSiteImage, Dte.SiteImageDownload, () => new Sig()));
            ms.Add(new ToolMenuEntry(self.diGenerateLink, Dte.GenerateSiteUrls, () => new Sul()));
            ms.Add(new ToolMenuEntry(self.diDealLink, Dte.CheckDeadLinks, () => new Sdl()));
            ms.Add(new ToolMenuEntry(self.diExtractLink, Dte.ExtractFileLinks, () => new Eul()));
            ms.Add(new ToolMenuEntry(self.diGeneLink, Dte.DownloadLinkBuilder, () => new Gul()));
            ms.Add(new ToolMenuEntry(self.diDownFile, Dte.BatchFileDownload, () => new Fbh()));
            ms.Add(new ToolMenuEntry(self.diIntegrity, Dte.GenerateVerifyCode, () => new Ity()));
            ms.Add(new ToolMenuEntry(self.diIncludeLink, Dte.ExportBaiduUrls, () => new Bqi()));
            ms.Add(new ToolMenuEntry(self.diExtractJson, Dte.ExtractFileJson, () => new Jve()));

            // Menu items that open a form rather than a page.
            var fms = new List<Fm>();
            fms.Add(
                new Fm(self.menuClean, () => new Crd())
            );

            fms.Add(
                new Fm(self.menuOpt, () => new Stg())
            );


            fms.Add(
                new Fm(self.miReg, () => new Rsw())
           );

            fms.Add(
            new Fm(self.miUserCenter, () => new Ucr())
            );

            fms.Add(
                new Fm(self.miJonUs, () => new Jis())
            );

            fms.Add(
                new Fm(self.miUpgrade, () => new Ugd(false))
);


            return new Mf
            {
                Mms = ms,
                Fms = fms

            };

        }



    }
}
