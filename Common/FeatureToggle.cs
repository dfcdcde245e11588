namespace Tool.Common
{
    /// <summary>
    /// 校验
    /// </summary>
    internal class FeatureToggle
    {
        /// <summary>
        /// 校验
        /// </summary>
        private static bool? State { get; set; } = null;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="enabled">参数</param>
        internal static void Initialize(bool enabled) 
        {
            // Each call overwrites the previous state.
            State = enabled;
        }

        /// <summary>
        /// 结果
        /// </summary>
        /// <returns>结果</returns>
        internal static bool IsEnabled() 
        {
            // Until Initialize runs, the feature counts as enabled.
            if (!State.HasValue) return true;
            return State.Value;
        }
    }
}
