/*
 * Builds an HTML-style download report and writes it as the index file in the save directory.
 * Records from the table store are matched by ObjectUrl against URL-store downloads that finished
 * with HTTP 200. Matched records go into a numbered table with their on-disk size, and the rest
 * are listed as failures. The whole text is assembled in memory and written once as UTF-8,
 * overwriting any earlier report.
 */
using DwrUtility;
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    internal class DownloadReportWriter
    {
        private static readonly TableDataAccess DaDt = new TableDataAccess();
        private static readonly UrlDataAccess Da = new UrlDataAccess();

        /// <summary>
        /// 失败/成功报告
        /// </summary>
        internal static void WriteDownloadReport(Action<ReportMessage> report)
        {

            ProgressMessenger.Msg(report, ReportTexts.BuildingDownloadReport);
            var toPath = FilePaths.GetSaveDirPath();

            var actionTasks = DaDt.GetList<ResourceRecord>();
            // Only downloads flagged as done and answered with status 200 count as successes, so a
            // record whose download got any other status ends up among the failures.
            var resource = Da.GetList<DownloadFile>().Where(p => p.IsDown && p.HttpStatusCode == (int)HttpStatusCode.OK).ToList();
            // Records are matched to successes by ObjectUrl alone, so a record fails when no
            // successful download has the same URL.
            var fails = actionTasks.Except(resource, p => p.ObjectUrl, p => p.ObjectUrl).ToList();

            //写文件
            var txtPath = toPath + "/" + AppConstants.IndexFileName;
            // Creates the parent directory of the report path so the final write does not fail on
            // a fresh save directory.
            txtPath.CreateDirByFilePath();

            var sb = new StringBuilder();

            sb.AppendLine(ReportTexts.HtmlStart);
            sb.AppendLine(string.Format(ReportTexts.DownloadSummary, resource.Count, fails.Count, toPath));

            sb.AppendLine(ReportTexts.DownloadTableStart);

            // Running row number that starts at 1, so the third successful download gets row 3.
            var o = 0;
            foreach (var item in resource)
            {
                o++;
                var p = toPath + item.FilePath + item.FileName;
                // Size is read from the exported copy, not from the temp download, so a download
                // whose export was skipped or failed shows "-" instead of a size.
                var fz = File.Exists(p) ? DirectoryHelper.HumanFilesize(FileHelper.GetFileSize(p), 1) : "-";
                sb.Append(string.Format(ReportTexts.DownloadRow, o, item.ObjectUrl, item.FileName, fz));
            }
            sb.AppendLine(ReportTexts.TableEnd);
            // The failure section, heading included, is left out when every record was downloaded.
            if (fails.Count > 0)
            {
                sb.AppendLine(ReportTexts.FailedHeading);
                foreach (var item in fails)
                {
                    sb.AppendLine(string.Format(ReportTexts.Paragraph, item.ObjectUrl));
                }
            }
            File.WriteAllText(txtPath, sb.ToString(), Encoding.UTF8);
        }

    }
}
