using System.Collections.Generic;

namespace Tool.MainForm
{
    /// <summary>
    /// 提取文件链接的参数：扩展名、目录、关键词（以 | 分隔）、是否按文件位置补全相对链接。
    /// </summary>
    internal class FileLinkExtractArgs
    {
        public List<string> Exts { get; set; }
        public string Dir { get; set; }
        /// <summary>
        /// Keywords are separated by |.
        /// </summary>
        public string Word { get; set; }
        public bool Ph { get; set; }
    }
}
