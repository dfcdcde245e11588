using System.Windows.Forms;
using System.Collections.Generic;
using ZalmenexUtility;
using ZalmenexUi.Forms;
using Tool.Common;
using Tool.Models;
using Wa = Tool.Common.Wa;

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
            var ms = new List<Mm>();
            ms.Add(new Mm(self.menuSiteAll, Dte.SiteAll, () => new Smn()));
            ms.Add(new Mm(self.menuPageBatch, Dte.PageBatch, () => new Pbh()));
            ms.Add(new Mm(self.menuSiteBatch, Dte.SiteBatch, () => new Sbt()));
            ms.Add(new Mm(self.menuSiteImage, Dte.SiteImage, () => new Sig()));
            ms.Add(new Mm(self.diGenerateLink, Dte.GenerateLink, () => new Sul()));
            ms.Add(new Mm(self.diDealLink, Dte.DealLink, () => new Sdl()));
            ms.Add(new Mm(self.diExtractLink, Dte.ExtractLink, () => new Eul()));
            ms.Add(new Mm(self.diGeneLink, Dte.GeneLink, () => new Gul()));
            ms.Add(new Mm(self.diDownFile, Dte.DownFile, () => new Fbh()));
            ms.Add(new Mm(self.diIntegrity, Dte.Integrity, () => new Ity()));
            ms.Add(new Mm(self.diIncludeLink, Dte.IncludeLink, () => new Bqi()));
            ms.Add(new Mm(self.diExtractJson, Dte.ExtractJson, () => new Jve()));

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
