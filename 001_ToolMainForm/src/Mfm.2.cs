using System.Windows.Forms;
using ZalmenexUi.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// Menu items of the main form handed to MfForm.Load.
    /// </summary>
    class Mfm
    {


        public ToolStripMenuItem menuClean { get; set; }

        public ToolStripMenuItem menuSiteAll { get; set; }
        public ToolStripMenuItem menuPageBatch { get; set; }
        public ToolStripMenuItem menuSiteBatch { get; set; }

        public ToolStripMenuItem menuSiteImage { get; set; }

        public ToolStripMenuItem diGenerateLink { get; set; }

        public ToolStripMenuItem diDealLink { get; set; }

        public ToolStripMenuItem diExtractLink { get; set; }
        public ToolStripMenuItem diGeneLink { get; set; }

        public ToolStripMenuItem diDownFile { get; set; }
        public ToolStripMenuItem diIntegrity { get; set; }
        public ToolStripMenuItem diIncludeLink { get; set; }
        public ToolStripMenuItem diExtractJson { get; set; }


        public ToolStripMenuItem menuOpt { get; set; }


        public ToolStripMenuItem miReg { get; set; }

        public ToolStripMenuItem miUserCenter { get; set; }

        public ToolStripMenuItem miJonUs { get; set; }
        public ToolStripMenuItem miUpgrade { get; set; }



    }
}
