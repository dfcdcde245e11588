using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm;

/// <summary>
/// Drives the character-set section of the match dialog: either one preset from pn1 or a mix of
/// checkboxes and custom characters from pn2, kept in sync with the result box.
/// </summary>
internal class CharSetSection
{
    internal static void Init(CharRepeatRuleForm self)
    {
        self.rbnCharSel1.CheckedChanged += (s, e) =>
        {
            self.pn1.Visible = true;
            self.pn2.Visible = false;
            self.rbnCr1.Checked = true;
            SetCode(self);
        };
        // Switching to the multi-select panel wipes its checkboxes and custom text, so stale
        // choices never carry into a new pattern.
        self.rbnCharSel2.CheckedChanged += (s, e) =>
        {
            self.pn1.Visible = false;
            self.pn2.Visible = true;
            foreach (Control control in self.pn2.Controls)
            {
                if (control is CheckBox cbx)
                {
                    // Only changed when set, so each control raises at most one change event while
                    // being cleared.
                    if (cbx.Checked) cbx.Checked = false;
                }
                else if (control is TextBox tbx)
                {
                    if (!string.IsNullOrEmpty(tbx.Text)) tbx.Text = "";
                }
            }
            SetCode(self);
        };
        // Set after both handlers are attached so the initial panel visibility and code are
        // computed through the same path.
        self.rbnCharSel1.Checked = true;

        var cbxList = new List<CheckBox>
        {
            self.cbxCr1, self.cbxCr2, self.cbxCr3, self.cbxCr4, self.cbxCrBool
        };
        var rbnList = new List<RadioButton>
        {
            self.rbnCr1,
            self.rbnCr2,
            self.rbnCr2A,
            self.rbnCr3,
            self.rbnCr3A,
            self.rbnCr4,
            self.rbnCr4A
        };
        foreach (var cbx in cbxList)
        {
            cbx.CheckedChanged += (s, e) => { SetCode(self); };
        }

        foreach (var rbn in rbnList)
        {
            rbn.CheckedChanged += (s, e) => { SetCode(self); };
        }

        self.tbxCrCs.TextChanged += (s, e) => { SetCode(self); };
        
        // Loading a saved model runs after all handlers exist, so restoring the controls also
        // rebuilds the code and description.
        if (self.Md.Model != null)
        {
            Edit(self, self.Md.Model.CharSet);
        }

        // Focus follows whichever mode Edit left selected, not always the first option.
        if (self.rbnCharSel1.Checked)
        {
            self.rbnCharSel1.Select();
            self.rbnCharSel1.Focus();
        }
        else
        {
            self.rbnCharSel2.Select();
            self.rbnCharSel2.Focus();
        }
    }

    /// <summary>
    /// Expects a non-null model whose Pn matches Select: a CharPresetChoice when Select is 1, a CharMixChoice when it is
    /// 2; any other Select value only restores the code text.
    /// </summary>
    internal static void Edit(CharRepeatRuleForm self, CharSetSpec? m)
    {
        self.tbxCrRes.Text = m.Code;
        if (m.Select == 1)
        {
            self.rbnCharSel1.Checked = true;
            var pn1 = (CharPresetChoice)m.Pn;
            foreach (var c in self.pn1.Controls)
            {
                // Restores the preset by matching the saved control name, so renaming a radio
                // button breaks reloading saved rows.
                if (c is RadioButton cc && cc.Name.IsEqual(pn1.Name))
                {
                    cc.Checked = true;
                    break;
                }
            }
        }
        else if (m.Select == 2)
        {
            self.rbnCharSel2.Checked = true;
            var pn2 = (CharMixChoice)m.Pn;
            var cbxNames = pn2.Cns.Select(p => p.Name).ToList();
            self.cbxCr1.Checked = cbxNames.Contains(self.cbxCr1.Name);
            self.cbxCr2.Checked = cbxNames.Contains(self.cbxCr2.Name);
            self.cbxCr3.Checked = cbxNames.Contains(self.cbxCr3.Name);
            self.cbxCr4.Checked = cbxNames.Contains(self.cbxCr4.Name);
            self.tbxCrCs.Text = pn2.Cs;
            self.cbxCrBool.Checked = pn2.Cr;
        }
    }
    
    private static void SetCode(CharRepeatRuleForm self)
    {
        // The validation message is dropped here; an incomplete choice just clears the result box.
        var m = GetCharValue(self, out _, out var desc, out _);
        self.tbxCrRes.Text = m?.Code;
        self.lblCharDesc.Text = ToolTexts.DescriptionLabel + desc;
    }

    /// <summary>
    /// Dispatches on the active mode; with neither mode checked every output is null.
    /// </summary>
    internal static CharSetSpec? GetCharValue(CharRepeatRuleForm self, out string? msg, out string? desc, out string? sim)
    {
        if (self.rbnCharSel1.Checked) return GetCharValuePn1(self, out msg, out desc, out sim);
        if (self.rbnCharSel2.Checked) return GetCharValuePn2(self, out msg, out desc, out sim);
        msg = null;
        desc = sim = null;
        return null;
    }

    private static CharSetSpec? GetCharValuePn1(CharRepeatRuleForm self, out string? msg, out string? desc, out string? sim)
    {
        ContentItem? searched = null;
        foreach (var ctrl in self.pn1.Controls)
        {
            if (ctrl is RadioButton { Checked: true } rbn)
            {
                // A checked radio button with no matching entry in Options is skipped and the search
                // goes on.
                var target = self.Options.Find(p => p.Name == rbn.Name);
                if (target != null)
                {
                    searched = target;
                    break;
                }
            }
        }

        if (searched == null)
        {
            msg = ToolTexts.ChooseCharTypePrompt;
            desc = sim = null;
            return null;
        }

        msg = null;
        desc = ToolTexts.MatchWord + searched.Text;
        sim = searched.Text.Replace(ToolTexts.CharacterWord, "");
        return new CharSetSpec
        {
            Select = 1, Pn = new CharPresetChoice { Name = searched.Name }, Code = searched.Code
        };
    }

    private static CharSetSpec? GetCharValuePn2(CharRepeatRuleForm self, out string? msg, out string? desc, out string? sim)
    {
        var names = new List<string>();
        if (self.cbxCr1.Checked) names.Add(self.cbxCr1.Name);
        if (self.cbxCr2.Checked) names.Add(self.cbxCr2.Name);
        if (self.cbxCr3.Checked) names.Add(self.cbxCr3.Name);
        if (self.cbxCr4.Checked) names.Add(self.cbxCr4.Name);
        // Join keeps Options order, not checkbox order, and drops names with no matching entry.
        var searched = self.Options.Join(names, p => p.Name, p => p, (p, _) => p).ToList();

        var cs = self.tbxCrCs.Text;
        var allow = self.cbxCrBool.Checked;
        // Needs at least one checked set or some custom text; empty on both sides gives no
        // pattern.
        if (searched.Count == 0 && string.IsNullOrEmpty(cs))
        {
            msg = ToolTexts.ChooseCharsPrompt;
            desc = sim = null;
            return null;
        }

        msg = null;
        var tempDesc = string.Join("、", searched.Select(p => p.Text));
        if (!string.IsNullOrEmpty(cs))
        {
            // With no checked set the custom text stands alone, so no leading separator appears.
            tempDesc = searched.Count == 0 ? cs : tempDesc + ToolTexts.ListSeparator + cs;
        }

        desc = allow ? string.Format(ToolTexts.ExceptCharsDescription, tempDesc) : string.Format(ToolTexts.AnyOfCharsDescription, tempDesc);
        sim = allow ? string.Format(ToolTexts.ExceptCharsShort, tempDesc) : tempDesc;

        var tempCode = string.Join("", searched.Select(p => p.Code));
        if (!string.IsNullOrEmpty(cs))
        {
            // Custom characters go through Re with CommonRegexPatterns.CharClassEscapes before being appended, so they are not
            // inserted raw.
            var csc = cs.Re(CommonRegexPatterns.CharClassEscapes, false);
            tempCode += string.Join("", csc);
        }

        // The flag picks which of two templates wraps the joined set codes.
        tempCode = !allow ? string.Format(ToolTexts.CharClassCode, tempCode) : string.Format(ToolTexts.NegatedClassCode, tempCode);

        return new CharSetSpec
        {
            Select = 2,
            Pn = new CharMixChoice { Cns = searched, Cs = cs, Cr = allow },
            Code = tempCode
        };
    }
}
