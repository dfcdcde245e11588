/*
 * Writes a crawl result bundle to storage, either on the calling thread or on a background task.
 * Run first waits for any earlier background write, so a new write never starts while the previous
 * one is unfinished. Write also takes a static lock, so an inline write and a background write
 * cannot run their inserts at the same time. New and updated URLs and page links go through
 * TableDataAccess; temp files and errors go through MainDataAccessor.
 */
using System;
using System.Threading.Tasks;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using DwrUtility.TaskExt;

namespace Tool.Handler
{
    /// <summary>
    /// 数据异步插入(DataAsyncInsert)
    /// </summary>
    internal class DatabaseWriter
    {
        private static readonly object Obj = new object();

        /// <summary>
        /// Holds only the most recent background write; it is replaced on each async call and stays
        /// unchanged on sync calls.
        /// </summary>
        private static Task RunningTask { get; set; }

        internal static void Run(ResultBundle m, Action<ReportMessage> report, bool isAsync)
        {
            if (RunningTask != null)
            {
                //检查线程是否结束
                if (!RunningTask.IsCompleted)
                {
                    RunningTask.TaskStatus(1000, n => { ProgressMessenger.Msg(report, BatchLabels.WaitingForBatch, n); });
                }

                // Task.WaitAll also returns at once for a completed task, and rethrows a faulted
                // write's exception here as an AggregateException.
                Task.WaitAll(RunningTask);
            }

            if (isAsync)
            {
                RunningTask = Task.Run(() => { Write(m); });
                return;
            }

            Write(m);
        }

        private static void Write(ResultBundle m)
        {
            lock (Obj)
            {
                var d = new TableDataAccess();
                d.InsertBulk(m.NewUrls);
                d.Update(m.UpdatedUrls);
                d.InsertBulk(m.PageLinks);
                var dm = new MainDataAccessor();
                dm.InsertBulk(m.TempFiles);
                dm.InsertBulk(m.Errors);
            }
        }
    }
}
