using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// Drives a hidden CharRepeatRuleForm through its character and length options and records every
    /// pattern it produces.
    /// </summary>
    internal class PatternEnumerator
    {
        internal static List<CodeEntry> Ga()
        {
            // One form instance is reused for every combination, so each step depends on the
            // control state left by the step before it.
            var f = F();

            var list = new List<CodeEntry>();

            // The character mode is set before the length passes, so all six passes record
            // patterns for that mode.
            f.rbnCharSel1.Checked = true;
            Ga1(f, list, Gas);
            Ga2(f, list, Gas);
            Ga3(f, list, Gas);
            Ga4(f, list, Gas);
            Ga5(f, list, Gas);
            Ga6(f, list, Gas);

            f.rbnCharSel2.Checked = true;
            Ga1(f, list, Gbs);
            Ga2(f, list, Gbs);
            Ga3(f, list, Gbs);
            Ga4(f, list, Gbs);
            Ga5(f, list, Gbs);
            Ga6(f, list, Gbs);

            return list;
        }

        static void Ga1(CharRepeatRuleForm f, List<CodeEntry> list, Action<CharRepeatRuleForm, List<CodeEntry>> action)
        {
            // Each length option is recorded twice, once with cbxLongLess cleared and once with it
            // set.
            f.rbnLong1.Checked = true;
            f.cbxLongLess.Checked = false;
            action(f, list);
            f.cbxLongLess.Checked = true;
            action(f, list);
        }

        static void Ga2(CharRepeatRuleForm f, List<CodeEntry> list, Action<CharRepeatRuleForm, List<CodeEntry>> action)
        {
            f.rbnLong2.Checked = true;
            f.cbxLongLess.Checked = false;
            action(f, list);
            f.cbxLongLess.Checked = true;
            action(f, list);
        }

        static void Ga3(CharRepeatRuleForm f, List<CodeEntry> list, Action<CharRepeatRuleForm, List<CodeEntry>> action)
        {
            f.rbnLong3.Checked = true;
            f.cbxLongLess.Checked = false;
            action(f, list);
            f.cbxLongLess.Checked = true;
            action(f, list);
        }

        static void Ga4(CharRepeatRuleForm f, List<CodeEntry> list, Action<CharRepeatRuleForm, List<CodeEntry>> action)
        {
            // Lengths 0 to 19 are written into the option's text box. This gives 20 × 2 = 40 calls
            // of the action.
            for (var i = 0; i < 20; i++)
            {
                f.rbnLong4A.Text = i.ToString();

                f.rbnLong4.Checked = true;
                f.cbxLongLess.Checked = false;
                action(f, list);
                f.cbxLongLess.Checked = true;
                action(f, list);
            }
        }

        static void Ga5(CharRepeatRuleForm f, List<CodeEntry> list, Action<CharRepeatRuleForm, List<CodeEntry>> action)
        {
            for (var i = 0; i < 20; i++)
            {
                f.rbnLong5A.Text = i.ToString();

                f.rbnLong5.Checked = true;
                f.cbxLongLess.Checked = false;
                action(f, list);
                f.cbxLongLess.Checked = true;
                action(f, list);
            }
        }

        static void Ga6(CharRepeatRuleForm f, List<CodeEntry> list, Action<CharRepeatRuleForm, List<CodeEntry>> action)
        {
            for (var i = 0; i < 20; i++)
            {
                for (var j = 0; j < 20; j++)
                {
                    // Only pairs where the lower bound is at most the upper bound are used. That
                    // gives 210 pairs, so 420 calls of the action.
                    if (i <= j)
                    {
                        f.rbnLong6A.Text = i.ToString();
                        f.rbnLong6B.Text = j.ToString();

                        f.rbnLong6.Checked = true;
                        f.cbxLongLess.Checked = false;
                        action(f, list);
                        f.cbxLongLess.Checked = true;
                        action(f, list);
                    }
                }
            }
        }

        static void Gbs(CharRepeatRuleForm f, List<CodeEntry> list)
        {
            // The custom character box is emptied so that only the four checkboxes shape the
            // pattern.
            f.tbxCrCs.Text = "";

            var cbbs = new List<System.Windows.Forms.CheckBox>
            {
                f.cbxCr1,
                f.cbxCr2,
                f.cbxCr3,
                f.cbxCr4
            };

            foreach (var b in cbbs)
            {
                // All boxes are cleared before checking the current one, so exactly one checkbox
                // is on for each pair of results.
                foreach (var item in cbbs.Where(p => p.Checked))
                {
                    item.Checked = false;
                }

                b.Checked = true;

                // Each checkbox gives two entries, with cbxCrBool off and then on.
                f.cbxCrBool.Checked = false;
                var a = CharRepeatRuleSetup.GetValue(f);
                list.Add(new CodeEntry { Code = a.Code, Char = a.CharDesc, Long = a.LongDesc, Sim = a.SimDesc });

                f.cbxCrBool.Checked = true;
                var b2 = CharRepeatRuleSetup.GetValue(f);
                list.Add(new CodeEntry { Code = b2.Code, Char = b2.CharDesc, Long = b2.LongDesc, Sim = b2.SimDesc });
            }
        }

        static void Gas(CharRepeatRuleForm f, List<CodeEntry> list)
        {
            // Each radio button on pn1 is checked in turn and the current pattern is read.
            // Controls that are not radio buttons are skipped.
            foreach (var item in f.pn1.Controls)
            {
                var radio = item as System.Windows.Forms.RadioButton;
                if (radio != null)
                {
                    radio.Checked = true;

                    var a = CharRepeatRuleSetup.GetValue(f);
                    list.Add(new CodeEntry { Code = a.Code, Char = a.CharDesc, Long = a.LongDesc, Sim = a.SimDesc });
                }
            }
        }

        static CharRepeatRuleForm F()
        {
            // The action on this model does nothing, so building patterns here saves nothing back.
            var f = new CharRepeatRuleForm(new RuleEditArgs
            {
                Model = new RuleRow
                {
                    Type = RuleRowType.Pri,
                    CharSet = new CharSetSpec { Pn = new CharPresetChoice() },
                    Repeat = new QuantifierSetting(),
                },
                Type = RuleRowType.Pri,
                Action = m => { },
                Grouped = false,
            });
            return f;
        }
    }
}
