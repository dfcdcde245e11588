/*
 * Shared download pipeline for the resource jobs. Start keeps the items not yet marked downloaded,
 * and DownLoad fetches them in batches, handing each finished batch to RecordCollector. The
 * derived job then persists the returned list through InsertData or UpdateData. Both of those run
 * the database call on a background task stored in a single static RunningTask. Before that task
 * is replaced, ReportProgress passes the previous one to TaskStatus with a progress callback.
 */
using DwrUtility;
using ExCSS;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;
using DwrUtility.TaskExt;

namespace Tool.Handler
{
    /// <summary>
    /// 下载基类
    /// </summary>
    internal abstract class DownloadJobBase
    {
        protected static readonly TableDataAccess Database = new TableDataAccess();
        protected static readonly UrlDataAccess DaUrl = new UrlDataAccess();

        /// <summary>
        /// One field shared by every derived job and every generic call, because the class itself
        /// is not generic; it tracks only the last started task.
        /// </summary>
        private static Task RunningTask { get; set; }

        internal static void ReportProgress(Action<ReportMessage> report)
        {
            if (RunningTask == null)
            {
                return;
            }

            ObjectExt.TaskStatus(RunningTask, 1000, num => { ProgressMessenger.Msg(report, string.Format(ClearMessages.WaitingForTask, num)); });
        }

        protected static void InsertData<[SuppressMessage("ReSharper", "StaticMemberInGenericType")] T>(List<T> list,
            Action<ReportMessage> report) where T : IEntity, new()
        {
            // An empty list leaves RunningTask untouched, so the earlier task stays the tracked
            // one.
            if (list.Count == 0)
            {
                return;
            }

            ReportProgress(report);

            // The list is captured by the closure and read later on another thread.
            RunningTask = Task.Run(() =>
            {
                DaUrl.InsertBulk(list);
            });
        }

        protected static void UpdateData<[SuppressMessage("ReSharper", "StaticMemberInGenericType")] T>(List<T> list,
            Action<ReportMessage> report) where T : IEntity, new()
        {
            // Unlike InsertData, there is no empty check, so an empty list still starts a task.
            ReportProgress(report);

            RunningTask = Task.Run(() =>
            {
                DaUrl.Updates(list);
            });
        }

        /// <summary>
        /// 开始执行
        /// </summary>
        protected static List<T> Start<[SuppressMessage("ReSharper", "StaticMemberInGenericType")] T>(List<T> lists,
            ItemKind typeEnum, Action<ReportMessage> report, int ps, CrawlState dym) where T : class, IDownloadable
        {
            var l = lists.Where(p => p.IsDown == false).ToList();

            if (l.Count == 0)
            {
                return new List<T>();
            }
            
            // The full count is passed as the total so that progress includes items already
            // downloaded, e.g. 40 done of 120 shows 40/120 at the start.
            DownLoad(l, typeEnum, lists.Count, report, ps, dym);

            ReportProgress(report);
            // Returns only the subset that was pending, not the whole input list.
            return l;
        }

        /// <summary>
        /// 下载
        /// </summary>
        private static void DownLoad<[SuppressMessage("ReSharper", "StaticMemberInGenericType")] T>(List<T> lists,
            ItemKind typeEnum, int total, Action<ReportMessage> report, int ps, CrawlState dym) where T : class, IDownloadable
        {
            List<T> li;

            #region 数据重新下载功能

            // ExpList may narrow the pending list further using the crawl state; if nothing is
            // left, no download runs.
            li = lists.ExpList(dym, report, out _);

            if (li.Count == 0)
            {
                return;
            }

            var typeName = typeEnum.ToTypeName();

            //临时文件路径
            var filePath = typeEnum.ToTempPath();

            // For example, total 120 and 80 still to fetch gives 40, the offset for the progress
            // counters below.
            var downTotal = total - li.Count;

            Func<T, Action<ReportMessage>, IRestResponse> func =
                (item, rp) =>
                {
                  // CSS is fetched through FetchModelContent; every other kind is fetched as raw
                  // content.
                  return  typeEnum == ItemKind.Css
                        ? HttpService.FetchModelContent(item, rp)
                        : HttpService.FetchModelRaw(item, 0, rp, -1);
                };

            // Each item is written to the temp path by WriteDocument, and each finished batch is
            // handed to CollectRecords. The Processed message shifts the batch range s~t by
            // downTotal so the counts run against the full total.
            li.RunTaskLimitedBatchProcessing(ps,50, true,
                item =>
                {
                    CmsGateway.WriteDocument(item, filePath, func, report);
                },
                items => { RecordCollector.CollectRecords(items, dym, report, typeEnum); }
                , new TaskMessage<T>()
                {
                    Start = () => { ProgressMessenger.Msg(report, string.Format(FormatStrings.DownloadingItems, typeName, downTotal, total)); },
                    Processed = (id, item, s, t) => { ProgressMessenger.Msg(report, $"{MessagePrefixes.Downloading}{typeName}{downTotal + s}~{downTotal + t}/{total}：{item.ObjectUrl}"); }
                });
            #endregion
        }
    }
}
