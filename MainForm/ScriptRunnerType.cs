namespace Tool.MainForm
{
    /// <summary>
    /// 进度消息的类型（ResponseMessage.Type）。
    /// </summary>
    internal static class ScriptRunnerType
    {
        /// <summary>
        /// 只更新进度窗口中的一行，不动页面上的进度条
        /// </summary>
        internal const int AutoProcess = 1;
    }
}
