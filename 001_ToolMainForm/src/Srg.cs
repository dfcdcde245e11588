using System.Windows.Forms;

using Tool.Common;
using Tool.Models;

namespace Tool.MainForm
{
	/// <summary>
	/// 添加和编辑规则值
	/// </summary>
	internal partial class Srg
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
}
