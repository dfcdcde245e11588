using System.ComponentModel;
using System.Windows.Forms;

namespace Tool.MainForm
{
	/// <summary>
	/// 仅仅是不显示焦点虚线框
	/// </summary>
	[ToolboxItem(true)]
	class NoFocusButton : Button
	{
		/// <summary>
		/// This behaves like a normal Button, except that no focus rectangle is drawn.
		/// </summary>
		public NoFocusButton() : base()
		{
			// CanFocus below only hides the base property; this is what keeps focus away.
			SetStyle(ControlStyles.Selectable, false);
		}

		/// <summary>
		///禁止虚线框
		/// </summary>
		protected override bool ShowFocusCues { get { return false; } }

		/// <summary>
		/// 禁用焦点
		/// </summary>
		protected bool CanFocus { get { return false; } }
	}
}
