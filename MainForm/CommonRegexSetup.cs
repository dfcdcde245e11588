using System;
using System.Windows.Forms;
using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
	/// <summary>
	/// 规则设置：组成函数的字符串或表达式
	/// </summary>
	internal class CommonRegexSetup
	{
		#region ==========初始化

		internal static void Init(CommonRegexForm self)
		{
			UiHelper.SetTitle(self, new RuleFormTitle()
			{
				Btn = self.btnSave,
				Md = self.Md,
			});

			//选中eusd的数据
			var eusd = self.Md.Model?.CommonRegex;
			if (eusd != null)
			{
				foreach (var item in self.gbx.Controls)
				{
					var rbn = item as RadioButton;
					if (rbn != null && rbn.Name == eusd.Name)
					{
						// Checked is set before the handlers below are attached, so this
						// preselection does not call SetCode.
						rbn.Checked = true;
						break;
					}
				}
			}

			self.btnSave.Click += (s, e) => { Save(self); };
			self.tbxCode.Click += (s, e) => { self.tbxCode.SelectAll(); };
			UiHelper.SelectAllText(self.tbxCode);

			//表达式的值
			foreach (var item in self.gbx.Controls)
			{
				var rbn = item as RadioButton;
				if (rbn != null && self.Options.Exists(p => p.Name == rbn.Name))
				{
					// This fires for both the cleared and the newly checked button. SetCode
					// rereads the current state, so running it twice is harmless.
					rbn.CheckedChanged += (s, e) => { SetCode(self); };
				}
			}

			// This call is needed because the preselection above raised no event, so the code box
			// would otherwise stay empty.
			SetCode(self);
		}


		#endregion

		#region ==========保存修改

		internal static void Save(CommonRegexForm self)
		{
			//判断是否有效（必填项判断）
			var eusd = GetValue(self, out string msg, out string desc);
			// If nothing is selected, the message is shown and the dialog stays open.
			if (eusd == null)
			{
				UiHelper.Message(self, msg);
				return;
			}

			//添加
			if (self.Md.Model == null)
			{
				var md = new RuleRow
				{
					Guid = Guid.NewGuid(),
					Type = RuleRowType.Function,
					Code = eusd.Code,
					CharDesc = desc,
					LongDesc = "",
					CommonRegex = eusd,
				};

				self.Md.Action(md);
				self.Close();
			}

			//编辑
			else
			{
				// Editing changes the existing model in place and passes that same instance to
				// Action.
				var md = self.Md.Model;
				md.Code = eusd.Code;
				md.CharDesc = desc;
				md.LongDesc = "";
				md.CommonRegex = eusd;

				self.Md.Action(md);
				self.Close();
			}
		}

		#endregion

		#region ==========方法

		/// <summary>
		/// 获取表达式的值
		/// </summary>
		private static void SetCode(CommonRegexForm self)
		{
			var eusd = GetValue(self, out string msg, out string desc);
			if (eusd == null)
			{
				self.lblMs.Text = ToolTexts.ExpressionDescriptionLabel;
				self.tbxCode.Text = "";
				return;
			}

			self.lblMs.Text = ToolTexts.ExpressionDescriptionLabel + desc;
			self.tbxCode.Text = eusd.Code;
		}

		/// <summary>
		/// 获取选中项
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		private static CommonRegexSpec GetValue(CommonRegexForm self, out string msg, out string desc)
		{
			msg = desc = null;

			//选中的内置函数
			ContentItem cnv = null;
			foreach (var item in self.gbx.Controls)
			{
				var rb = item as RadioButton;
				if (rb != null && rb.Checked)
				{
					var get = self.Options.Find(p => p.Name == rb.Name);
					if (get != null)
					{
						cnv = get;
						break;
					}
				}
			}

			if (cnv == null)
			{
				msg = ToolTexts.ChooseCommonRegexPrompt;
				return null;
			}

			//得到表达式
			desc = ToolTexts.MatchWord + cnv.Text;

			//返回内置函数
			var eusd = new CommonRegexSpec
			{
				Name = cnv.Name,
				Code = cnv.Code,
			};
			return eusd;
		}


		#endregion

	}
}
