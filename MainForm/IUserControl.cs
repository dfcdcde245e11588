using System;
using Tool.Models;

namespace Tool.MainForm
{
    /// <summary>
    /// 配置选项（SettingsForm）中的一个设置页：SettingsForm 按 Name 找到它，InitData 把保存的配置填进控件，
    /// SetValue 把控件的值写回配置并返回验证结果。
    /// </summary>
    internal interface IUserControl
    {
        /// <summary> 设置页名称（唯一，SettingsForm 用它定位） </summary>
        string Name { get; set; }

        /// <summary> 载入配置：页、配置、是否首次载入 </summary>
        Action<IUserControl, SiteSettings, bool> InitData { get; set; }

        /// <summary> 写回配置：页、配置，返回验证结果 </summary>
        Func<IUserControl, SiteSettings, ConfigResult> SetValue { get; set; }
    }
}
