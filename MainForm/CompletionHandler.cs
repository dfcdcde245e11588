using System;

namespace Tool.MainForm
{
    /// <summary>
    /// 任务结束后的处理：主窗体把隐藏进度窗口的方法交给 Callback，
    /// 各页面在任务结束时调用 Act。
    /// </summary>
    internal static class CompletionHandler
    {
        internal static Action Callback { get; set; }

        internal static void Act()
        {
            Callback?.Invoke();
        }
    }
}
