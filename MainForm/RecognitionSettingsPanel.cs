/*
 * A settings panel that edits five link-recognition options of a SiteSettings object (hyperlink,
 * script, style, image, file), each stored as a combo value in an even-numbered C field and match
 * text in the following odd one. InitData copies the model into the controls. SetValue runs Check
 * on the five pairs in that order and writes to the model only after every pair passes, so a
 * failure leaves the model untouched. The "all" check box forces every combo to "1" or "0".
 */
using DwrUtility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
    [ToolboxItem(false)]
    internal partial class RecognitionSettingsPanel : UserControl, IUserControl
    {
        public RecognitionSettingsPanel()
        {
            InitializeComponent();

            // These bindings run after InitializeComponent because they receive controls that it
            // creates.
            UiHelper.BindCustomRuleInput(cbxLink, tbxLink, lblLink, lblLinkTip);
            UiHelper.BindCustomRuleInput(cbxJs, tbxJs, lblJs, lblJsTip);
            UiHelper.BindCustomRuleInput(cbxCss, tbxCss, lblCss, lblCssTip);
            UiHelper.BindCustomRuleInput(cbxImg, tbxImg, lblImg, lblImgTip);
            UiHelper.BindCustomRuleInput(cbxFile, tbxFile, lblFile, lblFileTip);

            UiHelper.AddTip(this.Controls);

            pbxQe.Click += (s, e) => ProcessLauncher.Ps(string.Format(TipTexts.Tc, DefaultFileNames.Tn));
            UiHelper.Tip(pbxQe, TipTexts.Af);
            UiHelper.Tip(lblTip);
        }

        /// <summary>
        /// The cast assumes the control passed in is this panel; any other IUserControl makes it
        /// throw.
        /// </summary>
        public Action<IUserControl, SiteSettings, bool> InitData { get; set; } = (t, m, b) =>
        {
            var c = (RecognitionSettingsPanel)t;

            // This line must stay first: a change to Checked raises cbxAll_CheckedChanged, which
            // overwrites all five combos, and the assignments below then restore the model's own
            // values. For example, C2=1 and C4=0 leaves the box unchecked, and the link combo is
            // still set back to "1".
            c.cbxAll.Checked = m.C2 == 1 && m.C4 == 1 && m.C6 == 1 && m.C8 == 1 && m.C10 == 1;
            c.cbxLink.SelectedValue = m.C2.ToString();
            c.tbxLink.Text = m.C3;
            c.cbxJs.SelectedValue = m.C4.ToString();
            c.tbxJs.Text = m.C5;
            c.cbxCss.SelectedValue = m.C6.ToString();
            c.tbxCss.Text = m.C7;
            c.cbxImg.SelectedValue = m.C8.ToString();
            c.tbxImg.Text = m.C9;
            c.cbxFile.SelectedValue = m.C10.ToString();
            c.tbxFile.Text = m.C11;
        };

        /// <summary>
        /// The first failing pair returns its Validation, which points at that pair's text box; the
        /// later pairs are not checked.
        /// </summary>
        public Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; } = (t, m) =>
        {
            var c = (RecognitionSettingsPanel)t;

            var l = Check(c.cbxLink, c.tbxLink);
            if (!l.Enabled) return l.Validation;

            var j = Check(c.cbxJs, c.tbxJs);
            if (!j.Enabled) return j.Validation;

            var css = Check(c.cbxCss, c.tbxCss);
            if (!css.Enabled) return css.Validation;

            var i = Check(c.cbxImg, c.tbxImg);
            if (!i.Enabled) return i.Validation;

            var f = Check(c.cbxFile, c.tbxFile);
            if (!f.Enabled) return f.Validation;

            // For each pair, StartIndex is the combo value and Mode is the trimmed text, or null
            // when the custom value is not selected.
            m.C2 = l.StartIndex;
            m.C3 = l.Mode;

            m.C4 = j.StartIndex;
            m.C5 = j.Mode;

            m.C6 = css.StartIndex;
            m.C7 = css.Mode;

            m.C8 = i.StartIndex;
            m.C9 = i.Mode;

            m.C10 = f.StartIndex;
            m.C11 = f.Mode;

            return new ConfigResult();
        };

        /// <summary>
        /// Checks one combo and text box pair. When the combo value equals CustomRuleToggle.CustomValue, the
        /// trimmed match text must not be blank. Otherwise the text is dropped and stored as null.
        /// Enabled false here means the check failed, and Validation carries the error pointing at
        /// this text box.
        /// </summary>
        private static ConfigItem Check(ComboBox cbx, TextBox tbx)
        {
            var a = cbx.SelectedValue.ToString().ToInt();
            var mv = tbx.Text.Trim();

            if (a == CustomRuleToggle.CustomValue)
            {
                if (DwrUtility.ObjectExt.IsWhiteSpace(mv)) return new ConfigItem { Enabled = false, Validation = new ConfigResult(ResultFileNames.Lb) { InputBox = tbx } };
            }
            else
            {
                mv = null;
            }

            return new ConfigItem { Enabled = true, StartIndex = a, Mode = mv };
        }

        #region 属性

        string IUserControl.Name { get => Name; set => Name = value; }

        #endregion

        #region 事件

        private void cbxAll_CheckedChanged(object sender, EventArgs e)
        {
            var c = cbxAll.Checked;

            var list = new List<ComboBox>();
            list.Add(cbxLink);
            list.Add(cbxJs);
            list.Add(cbxCss);
            list.Add(cbxImg);
            list.Add(cbxFile);

            foreach (var item in list)
            {
                // Unchecking sets every combo to "0" rather than restoring earlier selections; the
                // values are strings, as in InitData.
                item.SelectedValue = c ? "1" : "0";
            }
        }

        #endregion
    }
}
