/*
 * Holds the controls that WordSearch.Search reads and wires: folder box and button, file-type
 * check boxes, keyword box, search button, message box and CbxPh, which turns on resolving links
 * to absolute addresses.
 */
using System.Windows.Forms;

namespace Tool.MainForm
{
    class WordSearchModel
    {

        public TextBox TbxDir { get; set; }
        public Button BtnFolder { get; set; }
        public CheckBox CbxHtml { get; set; }
        public CheckBox CbxCss { get; set; }
        public CheckBox CbxJs { get; set; }
        public CheckBox CbxNo { get; set; }
        public TextBox TbxWord { get; set; }

        public Button BtnSearch { get; set; }

        public TextBox TbxMsg { get; set; }
        public CheckBox CbxPh { get; set; }

    }
}
