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

        // 另名：IsSuccessStatus = IsAllowed；Si 在每次下载开始时重建错误码
        // （4xx、5xx，加上设置“状态代码”页中另外的错误码 B4）。
        internal static bool IsSuccessStatus(int code) => IsAllowed(code);

        internal static void Si(ScanModel c)
        {
            Codes.Clear();
            Codes.UnionWith(Enumerable.Range(400, 200));
            foreach (var s in (c?.B4 ?? "").Split('|'))
            {
                if (int.TryParse(s.Trim(), out var v)) Codes.Add(v);
            }
        }
    }
}
