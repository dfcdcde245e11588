namespace Tool.MainForm
{
    /// <summary>
    /// 清理缓存时勾选的目录。
    /// </summary>
    internal class WorkerArg
    {
        /// <summary>
        /// Each flag picks one directory to clear. All false selects none.
        /// </summary>
        public bool Logs { get; set; }
        public bool Temp { get; set; }
        public bool Website { get; set; }
        public bool Setting { get; set; }
    }
}
