using System;
using DwrUi.Forms;
using DwrUtility;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 编码生成页面
    /// </summary>
    class CharRepeatRuleSetup
    {
        /// <summary>
        /// Wires up the code dialog: title and save button, both sub-editors, then the save
        /// handler.
        /// </summary>
        internal static void A(CharRepeatRuleForm self)
        {
            self.SetTitle(new RuleFormTitle() {Btn = self.btnSave, Md = self.Md});
            CharSetSection.Init(self);
            RepeatCountSection.Init(self);

            self.btnSave.Click += (s, e) =>
            {
                Save(self);
            };
        }

        internal static void Save(CharRepeatRuleForm self)
        {
            var value = GetValue(self);
            if (value == null) return;
            var model = self.Md.Model;
            // With no existing model the new value is handed back as-is. Otherwise, only the code
            // and description fields are copied onto the existing model, so its other fields,
            // including its Guid, are kept.
            if (model == null)
            {
                self.Md.Action(value);
                self.Close();
                return;
            }

            model.Code = value.Code;
            model.CharDesc = value.CharDesc;
            model.LongDesc = value.LongDesc;
            model.SimDesc = value.SimDesc;
            model.CharSet = value.CharSet;
            model.Repeat = value.Repeat;
            self.Md.Action(model);
            self.Close();
        }

        internal static RuleRow GetValue(CharRepeatRuleForm self)
        {
            // Each part is validated in turn. The first failing part shows its message for 500 ms
            // and stops, so the second part's error is only reported once the first is valid.
            var ec = CharSetSection.GetCharValue(self, out var xu, out var cd, out var sm);
            if (ec == null)
            {
                self.Message(xu, 500);
                return null;
            }
            var el = RepeatCountSection.GetLongValue(self, out var yu, out var ld, out var lm);
            if (el == null)
            {
                self.Message(yu, 500);
                return null;
            }

            return new RuleRow
            {
                Guid = Guid.NewGuid(),
                Type = RuleRowType.Sd,
                Code = self.Md.Grouped ? "(" + ec.Code + el.Code + ")" : ec.Code + el.Code,
                CharDesc = cd,
                LongDesc = ld,
                SimDesc = sm + "(" + lm + ")",
                CharSet = ec,
                Repeat = el,
            };
        }
    }
}
