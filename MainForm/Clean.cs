using System.Windows.Forms;
using Tool.Handler;
using Tool.Common;

namespace Tool.MainForm
{
    /// <summary>
    /// Removes stored configuration files in AppSettings.DataFolder.
    /// </summary>
    static class Clean
    {

        //清除配置数据
        public static void ClearConfig()
        {

            // Files deleted, each relative to AppSettings.DataFolder.
            var arr = new[] { 
                ToolTexts.SettingDbFile, ToolTexts.TranslationDbFile, ToolTexts.SettingIniFile, ToolTexts.ModeFile
                , NoticeTexts.Df
            };

            foreach (var item in arr)
                ZalmenexUtility.FileHelper.DeleteFile(AppSettings.DataFolder +  item);
        }


    }
}
