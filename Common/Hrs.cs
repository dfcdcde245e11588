using Tool.Models;

namespace Tool.Common
{
    /// <summary>
    /// 会话库的密码和付费状态。
    /// </summary>
    internal static class Hrs
    {
        /// <summary>
        /// 保存目录中会话库（Setting/Session.db）的密码：KeyGenerator 得到的第一个 key
        /// </summary>
        internal static string B => AppGlobals.A1;

        /// <summary>
        /// 已付费（已授权）；未授权时识别超链接会随机跳过
        /// </summary>
        internal static bool C => AppGlobals.A19;
    }
}
