using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tool.Common;
using Tool.Handler;

namespace Tool.MainForm
{
    internal static class Program
    {
        /// <summary>
        /// 程序入口：打开主窗体。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Start() launches the background tasks before the message loop begins.
            Application.Run(Start());
        }

        /// <summary>
        /// 读取设置和授权数据，在后台开始启动任务（各页面等它们结束后再读授权状态），创建主窗体。
        /// </summary>
        internal static MainWindow Start()
        {
            AppInitializer.InitializeSettings();
            // The tasks are stored before MainWindow exists, so pages created by it can wait on
            // them.
            Gv.A12 = new[]
            {
                Run(LicenseLoader.ApplyStoredLicense),
                Run(IndexLoader.LoadIndex),
                Run(ConfigBackup.BackupConfigIfChanged),
                Run(() => new ClientSyncService().StartSync(out _)),
            };
            return new MainWindow();
        }

        /// <summary>
        /// 后台运行一个启动任务；出错只记日志，等待它的页面照常继续
        /// </summary>
        private static Task Run(Action action)
        {
            // Run catches every exception, so waiting on these tasks never throws; a failed task
            // just counts as finished.
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Logger.Log("启动任务出错", ex);
                }
            });
        }
    }
}
