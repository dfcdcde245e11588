using System.IO;
using DwrUtility;

namespace Tool.Common
{
    /// <summary>
    /// 批量下载结果报告的位置：保存目录的根（未设置时为程序数据目录）下的 html 文件。
    /// </summary>
    internal static class PathHelper
    {
        internal static string BasePath => AppState.RootPath.IsWhiteSpace() ? AppState.BaseFolder : AppState.RootPath;

        internal static string FullPath => Path.Combine(BasePath, "result.html");
    }
}
