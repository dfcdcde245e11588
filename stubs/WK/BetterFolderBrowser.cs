// Stand-in for the BetterFolderBrowser package (WK.Libraries.BetterFolderBrowserNS, not served): a folder picker handing on to FolderBrowserDialog.
using System.Windows.Forms;

namespace WK.Libraries.BetterFolderBrowserNS
{
    public class BetterFolderBrowser
    {
        /// <summary>Text shown above the folder tree.</summary>
        public string Title { get; set; }

        /// <summary>Folder selected when the dialog opens.</summary>
        public string RootFolder { get; set; }

        /// <summary>FolderBrowserDialog picks one folder, so SelectedFolders holds one either way.</summary>
        public bool Multiselect { get; set; }

        /// <summary>The chosen folders; empty until a folder is chosen.</summary>
        public string[] SelectedFolders { get; private set; } = new string[0];

        public DialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { Description = Title ?? "", SelectedPath = RootFolder ?? "", ShowNewFolderButton = true })
            {
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    SelectedFolders = new[] { dialog.SelectedPath };
                }
                return result;
            }
        }
    }
}
