namespace Tool.Handler
{
    /// <summary>
    /// 采集步骤的前缀。
    /// </summary>
    internal static class PreparingMessages
    {
        /// <summary>
        /// The trailing space keeps the step number appended after it apart.
        /// </summary>
        internal const string StepPrefix = "正在准备，步骤 ";
    }
}
