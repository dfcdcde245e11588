using System.Threading;

namespace Tool.Service
{
    /// <summary>
    /// 下载合计：累计每个成功返回的响应的字节数。
    /// </summary>
    internal static class TrafficMonitor
    {
        private static long _total;

        /// <summary>
        /// 已下载的总字节数。
        /// </summary>
        internal static long Total => Interlocked.Read(ref _total);

        internal static void Add(long length)
        {
            // Interlocked keeps concurrent additions from being lost; Total reads the sum the same
            // way.
            Interlocked.Add(ref _total, length);
        }
    }
}
