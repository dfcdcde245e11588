using System.Text.RegularExpressions;
using Tool.Common;

namespace Tool.Parse
{
    /// <summary>
    /// 网页链接的地址。
    /// </summary>
    internal class ArchiveUrl
    {
        // archive.org 网址中时间后的类型标记（im_、js_、cs_、if_ 等）
        private static readonly Regex ArchiveType = new Regex(@"^(https?://web\.archive\.org/web/\d{1,14})[a-z]{2}_/", RegexOptions.IgnoreCase);

        /// <summary>
        /// 解析到html类型的网址：开启 archive 配置时，去掉 archive.org 网址中的类型标记，
        /// 得到网页本身的地址；其它网址不变。
        /// </summary>
        internal static string ToPageUrl(string url)
        {
            if (url == null || !PatternStripper.IsActive)
            {
                return url;
            }

            return ArchiveType.Replace(url, "$1/");
        }
    }
}
