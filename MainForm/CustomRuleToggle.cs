using System;
using System.Windows.Forms;
using ZalmenexUtility;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// Ties a combo box to a text box that shows only for one selected value.
    /// </summary>
    static class CustomRuleToggle
    {

        internal static void SetCbxInput(ComboBox cbx, TextBox tbx, Label lbl, Label tip)
        {

            ComboBoxBinder.SetLink(cbx);
            
            cbx.SelectedIndexChanged += (object a, EventArgs b) =>
            {
                var item = (ComboBox)a;
                // Assumes SelectedValue is never null; the value comes from ComboBoxBinder.SetLink.
                var val = item.SelectedValue.ToString().ToInt();
                SetCbxVisible(tbx, lbl, val,tip);
            };

            SetCbxVisible(tbx, lbl, cbx.SelectedValue.ToString().ToInt(),tip);

            tbx.Tip( ToolTexts.CustomValueTip);
        }

        /// <summary>
        /// Selected value that shows the text box and label and hides the tip.
        /// </summary>
        internal static int CustomValue = 2;

        static void SetCbxVisible(TextBox tbx, Label lbl, int v,Label tip)
        {
            var it = v == CustomValue;
            tbx.Visible = lbl.Visible = it;
            if (it)
            {
                tbx.Focus();
            }

            tip.Visible =!it;
        }



    }
}
