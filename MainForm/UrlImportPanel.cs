using Tool.Common;
using Tool.Models;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Tool.MainForm
{
    /// <summary>
    /// 输入待下载的网址列表
    /// </summary>
    [ToolboxItem(false)]
    partial class UrlImportPanel : UserControl
    {
        public UrlImportPanel()
        {
            InitializeComponent();

            ControlBinder.A(new WizardStep()
            {
                Descriptor = DownloadMode.BatchFileDownload,
                Panel = this,
                Btn = btnStart,
                Next = () =>
                {
                    // Copy the lines first, because Controls.Clear removes tbUrls along with the
                    // rest of this panel and the new panel receives only this list.
                    var urls = tbUrls.Lines.ToList();
                    Controls.Clear();
                    // The download step is hosted inside this same control instead of a new
                    // window.
                    Controls.Add(new DownloadPanel(urls));
                    return true;
                },
                InputBox = tbUrls.rtb,
                Clear = btnClearTxt
            });
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            ProcessLauncher.ImportUrls(ParentForm, tbUrls.rtb);
        }
    }
}
