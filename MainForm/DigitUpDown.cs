using System;
using System.Linq;
using System.Windows.Forms;

namespace Tool.MainForm
{
	/// <summary>
	/// NumericUpDown变形
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	internal class DigitUpDown : NumericUpDown
	{
		internal int Val { get { return Convert.ToInt32(this.Value); } }

		public DigitUpDown()
		{
			this.TextChanged += (s, e) =>
			{
				var self = (DigitUpDown)s;
				var value = self.Value;
				var text = self.Text;
				this.Select(this.Text.Length, 0);
			};
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			if (this.ReadOnly)
			{
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			if (this.ReadOnly)
			{
				e.Handled = true;
			}
			base.OnKeyUp(e);
		}

		public override void DownButton()
		{
			if (this.ReadOnly) return;
			base.DownButton();
		}

		public override void UpButton()
		{
			if (this.ReadOnly) return;
			base.UpButton();
		}

		protected override void OnTextBoxKeyPress(object source, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (!"0123456789\x08".ToCharArray().Contains(e.KeyChar))
			{
				e.Handled = true;
			}
			base.OnTextBoxKeyPress(source, e);
		}
	}
}
