/*
 * Groups the controls of one crawl settings page so other code can reach them through a single
 * object. Only Self and Urls come through the constructor, and Urls has no setter, so it stays
 * fixed to the text box passed in. Every other control, the download action and the
 * back-navigation factory are assigned afterwards. The short-named read-only properties at the end
 * forward to the full-named ones.
 */
using System;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Tool.Common;
using Tool.MainForm;
using Tool.Handler;

namespace Tool.MainForm
{
    class CrawlSettingsPanel
    {
        /// <summary>
        /// Both arguments are stored as given; a null tbxUrl leaves Urls null for the life of the
        /// object.
        /// </summary>
        internal CrawlSettingsPanel(UserControl self, TextBoxBase tbxUrl)
        {
            this.Self = self;
            this.Urls = tbxUrl;
        }
        /// <summary>
        /// 本页
        /// </summary>
        public UserControl Self { get; set; }

        /// <summary>
        /// 地址栏
        /// </summary>
        public TextBoxBase Urls { get; }
        public TextBox Domain { get; set; }
        public TextBox Include { get; set; }
        public TextBox ExpUrl { get; set; }
        public TextBox Depth { get; set; }
        public TextBox PageNumber { get; set; }
        public ComboBox CdsChoice { get; set; }
        public ComboBox SortType { get; set; }
        public ComboBox FileType { get; set; }
        public TextBox Cookie { get; set; }
        public ComboBox Simulation { get; set; }
        public TextBox UserAgent { get; set; }
        public ComboBox Encoding { get; set; }
        public CheckBox ToOutSite { get; set; }
        public CheckBox IsDownFile { get; set; }
        public ComboBox ToChoice { get; set; }
        public TextBox DirPath { get; set; }
        public ComboBox BatchMode { get; set; }
        public TextBox WidthFrom { get; set; }
        public TextBox WidthTo { get; set; }
        public TextBox HeightFrom { get; set; }
        public TextBox HeightTo { get; set; }
        public TextBox SizeFrom { get; set; }
        public TextBox SizeTo { get; set; }
        public CheckBox DebugMode { get; set; }
        public Button BtnCu { get; set; }
        public Button BtnFoled { get; set; }
        public Button BtnDl { get; set; }
        /// <summary>
        /// Stored only; this class never calls OnDownload or BackControl itself.
        /// </summary>
        public Action OnDownload { get; set; }
        public Button BtnBack { get; set; }
        public Func<UserControl> BackControl { get; set; }
        public Button BtnAu { get; set; }
        public ProgressBar MainProgress { get; set; }
        public ProgressBar SubProgress { get; set; }

        // CrawlSettingsBinder 读取的名称
        public TextBox Pn => this.PageNumber;
        /// <summary>
        /// Each read of these aliases returns the current value of the full-named property, so
        /// later assignments to PageNumber, CdsChoice and the others show through them.
        /// </summary>
        public ComboBox Cds => this.CdsChoice;
        public ComboBox St => this.SortType;
        public ComboBox Ft => this.FileType;
        public ComboBox To => this.ToChoice;
        public ComboBox Bat => this.BatchMode;
        public CheckBox Dbg => this.DebugMode;
        public ProgressBar Pgb1 => this.MainProgress;
        public ProgressBar Pgb2 => this.SubProgress;
        public Func<UserControl> Ebb => this.BackControl;
        public Action Edl => this.OnDownload;
    }
}
