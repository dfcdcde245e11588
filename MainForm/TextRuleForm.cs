using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
	/// <summary>
	/// 添加和编辑规则值
	/// </summary>
	internal partial class TextRuleForm
	{
		#region ==========属性


		#endregion


		#region ==========初始化


		#endregion


		#region ==========事件




		#endregion


		#region ==========方法



		#endregion


	}

	/// <summary>
	/// 规则设置（TextRuleForm）：每行一个字符串或表达式，多行为“或”；可按文本自动转义元字符。
	/// </summary>
	internal class TextRuleSetup
	{
		internal static void Init(TextRuleForm self)
		{
			self.SetTitle(new RuleFormTitle { Btn = self.btnSave, Md = self.Md });
			self.lblTip.Text = "每行一个，多行时匹配其中任一行";
			self.lblMc.Text = "勾选后这一段只作为条件：开头行不再加 ^，结尾行不再加 $，中间行按区分大小写匹配。";

			// Model is null when adding a rule. A null Strings leaves the boxes at their defaults.
			var estr = self.Md.Model?.Strings;
			if (estr != null)
			{
				self.tbxRegexs.Text = string.Join(Environment.NewLine, estr.Texts ?? new System.Collections.Generic.List<string>());
				self.cbxConv.Checked = estr.Conv;
				self.cbxMatch.Checked = estr.Mc;
			}

			// Handlers are attached after the boxes are filled, so loading runs SetCode only once,
			// at the end.
			self.tbxRegexs.TextChanged += (s, e) => { SetCode(self); };
			self.cbxConv.CheckedChanged += (s, e) => { SetCode(self); };
			self.cbxMatch.CheckedChanged += (s, e) => { SetCode(self); };
			self.pbxMc.Click += (s, e) => { self.gbxMc.Visible = !self.gbxMc.Visible; };
			self.pbxAdd.Click += (s, e) =>
			{
				// 另起一行输入下一个
				if (self.tbxRegexs.Text.Length > 0 && !self.tbxRegexs.Text.EndsWith("\n")) self.tbxRegexs.AppendText(Environment.NewLine);
				self.tbxRegexs.Focus();
			};
			self.btnSave.Click += (s, e) => { Save(self); };
			self.tbxCode.SelectAllText();
			SetCode(self);
		}

		private static void SetCode(TextRuleForm self)
		{
			// The message is dropped here. On invalid input the code box empties and the label
			// shows only its prefix.
			var m = GetValue(self, out _);
			self.tbxCode.Text = m?.Code ?? "";
			self.lblDesc.Text = ToolTexts.ExpressionDescriptionLabel + m?.CharDesc;
		}

		internal static void Save(TextRuleForm self)
		{
			var value = GetValue(self, out var msg);
			if (value == null)
			{
				self.Message(msg, 500);
				return;
			}

			var model = self.Md.Model;
			if (model == null)
			{
				// A new rule goes back through Md.Action as the fresh object, carrying its new
				// Guid.
				self.Md.Action(value);
				self.Close();
				return;
			}

			// 编辑时改原对象，保留其 Guid 与类型
			model.Code = value.Code;
			model.CharDesc = value.CharDesc;
			model.LongDesc = value.LongDesc;
			model.SimDesc = value.SimDesc;
			model.Strings = value.Strings;
			self.Md.Action(model);
			self.Close();
		}

		/// <summary>
		/// 非空行去重后按顺序以 | 连接；按文本时先转义。
		/// </summary>
		internal static RuleRow GetValue(TextRuleForm self, out string msg)
		{
			// Empty lines are dropped, and Distinct keeps the first of any repeats in order. For
			// example "a.b", "", "a.b", "c" leaves two lines.
			var ls = self.tbxRegexs.Lines.Where(p => p.Length > 0).Distinct().ToList();
			if (ls.Count == 0)
			{
				msg = "请输入字符串或表达式";
				return null;
			}

			var conv = self.cbxConv.Checked;
			var mc = self.cbxMatch.Checked;
			// With conv on, that example joins to a\.b|c, while SimDesc below keeps the unescaped
			// a.b|c.
			var joined = string.Join("|", ls.Select(p => conv ? Regex.Escape(p) : p));
			if (!joined.TryGetCode(conv, mc, RuleRowType.匹配, ls.Count, out msg, out var code)) return null;

			var text = string.Join("|", ls);
			// When Md.Grouped is set, the code is wrapped in parentheses so the whole alternation
			// stays one unit.
			return new RuleRow
			{
				Guid = Guid.NewGuid(),
				Type = self.Md.Type,
				Code = self.Md.Grouped ? "(" + code + ")" : code,
				CharDesc = text.Describe(conv, mc),
				LongDesc = "",
				SimDesc = text,
				Strings = new StringSpec { Texts = ls, Conv = conv, Mc = mc },
			};
		}
	}
}
