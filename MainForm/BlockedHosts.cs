using System.Collections.Generic;

namespace Tool.MainForm
{
    /// <summary>
    /// 不支持下载的域名：网址的主机名包含其中一项时，输入页拒绝该网址。
    /// </summary>
    internal static class BlockedHosts
    {
        /// <summary>
        /// Starts empty. Matching uses containment, so an entry "a.com" also rejects "data.com".
        /// </summary>
        internal static List<string> Hosts { get; } = new List<string>();
    }
}
