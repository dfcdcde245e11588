using System;
using System.IO;
using System.Text;

namespace Tool.Common
{
    /// <summary>
    /// 写日志：追加到程序数据目录下 Logs 文件夹中当天的文件，写入失败时忽略。
    /// </summary>
    internal static class WriteHelper
    {
        private static readonly object Obj = new object();

        /// <summary>
        /// With BaseFolder null this is "Logs", relative to the current directory.
        /// </summary>
        internal static string LogDirectory => Path.Combine(AppState.BaseFolder ?? "", "Logs");

        /// <param name="message">内容</param>
        /// <param name="withTime">在行首写入时间</param>
        internal static void Log(string message, bool withTime)
        {
            var line = withTime ? $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}" : message;
            // The lock keeps concurrent lines in this process from interleaving. Other processes
            // are not covered.
            lock (Obj)
            {
                try
                {
                    Directory.CreateDirectory(LogDirectory);
                    // One file per day of writing, named yyyyMMdd.log.
                    File.AppendAllText(Path.Combine(LogDirectory, $"{DateTime.Now:yyyyMMdd}.log"), line + Environment.NewLine, Encoding.UTF8);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // 日志写不进去时不影响调用方
                }
            }
        }
    }
}
