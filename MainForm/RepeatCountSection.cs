using DwrUtility;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm;

/// <summary>
/// Drives the repetition section: six count modes, an optional Less modifier and the live code box.
/// </summary>
internal class RepeatCountSection
{
    internal static void Init(CharRepeatRuleForm self)
    {
        self.rbnLong1.CheckedChanged += (s, e) => { SetCode(self); };
        self.rbnLong2.CheckedChanged += (s, e) => { SetCode(self); };
        self.rbnLong3.CheckedChanged += (s, e) => { SetCode(self); };
        self.rbnLong4.CheckedChanged += (s, e) =>
        {
            if (self.rbnLong4.Checked)
            {
                self.rbnLong4A.Focus();
            }
            SetCode(self);
        };
        self.rbnLong5.CheckedChanged += (s, e) =>
        {
            if (self.rbnLong5.Checked)
            {
                self.rbnLong5A.Focus();
            }
            SetCode(self);
        };
        self.rbnLong6.CheckedChanged += (s, e) =>
        {
            // Focus jumps to the lower bound only while it is blank, so an existing range is not
            // interrupted.
            if (self.rbnLong6.Checked && self.rbnLong6A.Text.IsWhiteSpace())
            {
                self.rbnLong6A.Focus();
            }
            SetCode(self);
        };
        self.cbxLongLess.CheckedChanged += (s, e) => { SetCode(self); };
        self.rbnLong4A.TextChanged += (s, e) => { SetCode(self); };
        self.rbnLong5A.TextChanged += (s, e) => { SetCode(self); };
        self.rbnLong6A.TextChanged += (s, e) => { SetCode(self); };
        self.rbnLong6B.TextChanged += (s, e) => { SetCode(self); };

        // Typing in a count box selects its mode, so the count is never ignored because another
        // option was still checked.
        self.rbnLong4A.TextChanged += (s, e) => { self.rbnLong4.Checked = true; };
        self.rbnLong5A.TextChanged += (s, e) => { self.rbnLong5.Checked = true; };
        self.rbnLong6A.TextChanged += (s, e) => { self.rbnLong6.Checked = true; };
        self.rbnLong6B.TextChanged += (s, e) => { self.rbnLong6.Checked = true; };

        self.rbnLong4A.Click += (s, e) =>
        {
            self.rbnLong4.Checked = true;
            if (!string.IsNullOrEmpty(self.rbnLong4A.Text))
            {
                self.rbnLong4A.SelectAll();
            }
        };
        self.rbnLong5A.Click += (s, e) =>
        {
            self.rbnLong5.Checked = true;
            if (!string.IsNullOrEmpty(self.rbnLong5A.Text))
            {
                self.rbnLong5A.SelectAll();
            }
        };
        self.rbnLong6A.Click += (s, e) =>
        {
            self.rbnLong6.Checked = true;
            // Selects the lower bound only when both bounds are filled, so a half-entered range is
            // left alone.
            if (!string.IsNullOrEmpty(self.rbnLong6A.Text) && !string.IsNullOrEmpty(self.rbnLong6B.Text))
            {
                self.rbnLong6A.SelectAll();
            }
        };

        self.rbnLong6B.Click += (s, e) =>
        {
            self.rbnLong6.Checked = true;
            if (!string.IsNullOrEmpty(self.rbnLong6B.Text))
            {
                self.rbnLong6B.SelectAll();
            }
        };

        // Mode 1 is the default before any saved model overrides it.
        self.rbnLong1.Checked = true;
        if (self.Md.Model != null)
        {
            Edit(self, self.Md.Model.Repeat);
        }
    }

    /// <summary>
    /// Expects a non-null model; Rd outside 1 to 6 leaves the mode unchanged but still restores
    /// Less and the code.
    /// </summary>
    internal static void Edit(CharRepeatRuleForm self, QuantifierSetting? m)
    {
        switch (m.Rd)
        {
            case 1:
                self.rbnLong1.Checked = true;
                break;
            case 2:
                self.rbnLong2.Checked = true;
                break;
            case 3:
                self.rbnLong3.Checked = true;
                break;
            case 4:
                self.rbnLong4.Checked = true;
                // N and M are written back as text, so they are parsed again when the code is
                // rebuilt.
                self.rbnLong4A.Text = m.N.ToString();
                break;
            case 5:
                self.rbnLong5.Checked = true;
                self.rbnLong5A.Text = m.N.ToString();
                break;
            case 6:
                self.rbnLong6.Checked = true;
                self.rbnLong6A.Text = m.N.ToString();
                self.rbnLong6B.Text = m.M.ToString();
                break;
        }

        self.cbxLongLess.Checked = m.Less;
        self.tbxLgRes.Text = m.Code;
    }

    private static void SetCode(CharRepeatRuleForm self)
    {
        var m = GetLongValue(self, out _, out var desc, out _);
        self.lblLongDesc.Text = ToolTexts.DescriptionLabel + desc;
        // An invalid count clears the result box rather than keeping the last valid code.
        if (m == null)
        {
            self.tbxLgRes.Text = "";
            return;
        }

        self.tbxLgRes.Text = m.Code;
    }

    internal static QuantifierSetting? GetLongValue(CharRepeatRuleForm self, out string? msg, out string? desc, out string? sim)
    {
        msg = desc = null;
        sim = null;
        int max = 0;
        int min = 0;
        string code, descStr;
        int rd;

        if (self.rbnLong1.Checked)
        {
            code = ToolTexts.AnyCountCode;
            descStr = ToolTexts.AnyCountDescription;
            sim = ToolTexts.AnyCountShort;
            rd = 1;
        }
        else if (self.rbnLong2.Checked)
        {
            code = ToolTexts.OneOrMoreCode;
            descStr = ToolTexts.OneOrMoreDescription;
            sim = ToolTexts.OneOrMoreShort;
            rd = 2;
        }
        else if (self.rbnLong3.Checked)
        {
            code = ToolTexts.ZeroOrOneCode;
            descStr = ToolTexts.ZeroOrOneDescription;
            sim = ToolTexts.ZeroOrOneShort;
            rd = 3;
        }
        else if (self.rbnLong4.Checked)
        {
            // Trimmed first so padded input like " 3 " parses as 3.
            var tempStr = self.rbnLong4A.Text.Trim();
            if (tempStr.IsWhiteSpace())
            {
                self.rbnLong4A.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            // Negative or non-numeric counts are rejected; a count too large for int also fails
            // TryParse.
            if (!int.TryParse(tempStr, out var val) || val < 0)
            {
                self.rbnLong4A.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            // For example 3 gives {3}; N holds 3 and M stays 0.
            code = "{" + val + "}";
            descStr = string.Format(ToolTexts.ExactCountDescription, val);
            sim = string.Format("={0}", val);
            rd = 4;
            min = val;
        }
        else if (self.rbnLong5.Checked)
        {
            var tempStr = self.rbnLong5A.Text.Trim();
            if (tempStr.IsWhiteSpace())
            {
                self.rbnLong5A.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            if (!int.TryParse(tempStr, out var val) || val < 0)
            {
                self.rbnLong5A.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            // For example 2 gives {2,}; only the minimum is stored.
            code = "{" + val + ",}";
            descStr = string.Format(ToolTexts.MinCountDescription, val);
            sim = string.Format("≥{0}", val);
            rd = 5;
            min = val;
        }
        else if (self.rbnLong6.Checked)
        {
            var temp1 = self.rbnLong6A.Text.Trim();
            if (temp1.IsWhiteSpace())
            {
                self.rbnLong6A.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            if (!int.TryParse(temp1, out var val1) || val1 < 0)
            {
                self.rbnLong6A.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }

            var temp2 = self.rbnLong6B.Text.Trim();
            if (temp2.IsWhiteSpace())
            {
                self.rbnLong6B.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            if (!int.TryParse(temp2, out var val2) || val2 < 0)
            {
                self.rbnLong6B.Focus();
                msg = ToolTexts.NonNegativeIntegerPrompt;
                return null;
            }
            // Equal bounds are allowed, so 2 and 2 is a valid range; a lower bound above the upper
            // is rejected.
            if (val1 > val2)
            {
                self.rbnLong6B.Focus();
                msg = ToolTexts.MinAboveMaxMessage;
                return null;
            }
            code = string.Format(ToolTexts.RangeCountCode, val1, val2);
            descStr = string.Format(ToolTexts.RangeCountDescription, val1, val2);
            sim = string.Format(ToolTexts.RangeCountShort, val1, val2);
            rd = 6;
            min = val1;
            max = val2;
        }
        else
        {
            // Reached only when no mode is checked.
            msg = ToolTexts.ChooseCountPrompt;
            return null;
        }
        var less = self.cbxLongLess.Checked;
        var descStr2 = less ? ToolTexts.LazyDescription : null;
        // Less wraps whatever code the chosen mode produced, after validation.
        var code2 = less ? string.Format(ToolTexts.LazyCode, code) : code;
        desc = descStr + descStr2;
        sim = sim + (less ? ToolTexts.LazyShort : "");
        return new QuantifierSetting
        {
            Rd = rd, N = min, M = max, Less = less, Code = code2
        };
    }
}
