namespace Tool.MainForm
{
    /// <summary>
    /// 一个下载页：名称和地址。
    /// </summary>
    internal class UrlEntry
    {
        /// <summary>
        /// Neither property is checked here, and both start null.
        /// </summary>
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
