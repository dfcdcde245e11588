using System.Collections.Generic;
using System.Linq;

namespace Tool.Common
{
    /// <summary>
    /// HTTP 状态码中的错误码（4xx、5xx）：这样的响应不保存内容，记录过的错误地址不再下载。
    /// </summary>
    internal static class AllowedIdSet
    {
        private static readonly HashSet<int> Codes = new HashSet<int>(Enumerable.Range(400, 200));

        internal static bool IsAllowed(int code)
        {
            return Codes.Contains(code);
        }
    }
}
