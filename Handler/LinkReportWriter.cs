using DwrUtility;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tool.Handler
{
    /// <summary>
    /// Writes the dead-link report as one HTML page at the save directory's index file, replacing
    /// any earlier file.
    /// </summary>
    internal class LinkReportWriter
    {
        private static readonly TableDataAccess Da = new();

        internal static void WriteBrokenLinkReport(Action<ReportMessage> report)
        {
            ProgressMessenger.Msg(report, ReportTexts.BuildingDeadLinkReport);

            var list = Da.GetList<ResourceRecord>();

            // A dead target is a resource marked down whose status is not 200. Distinct and
            // OrderBy give each URL once, in sorted order.
            var distinctList = list.Where(p => p.IsDown && p.HttpStatusCode != 200).Select(p => p.ObjectUrl).Distinct().OrderBy(p => p).ToList();

            var path = FilePaths.GetSaveDirPath() + "/" + AppConstants.IndexFileName;

            // The directory must exist before File.WriteAllText, which does not create it.
            path.CreateDirByFilePath();

            var txt = new StringBuilder();

            txt.AppendLine(ReportTexts.HtmlStart);

            // With no dead links the page holds only the notice, and link records are never
            // loaded.
            if (distinctList.Count == 0)
            {
                txt.AppendLine(ReportTexts.NoDeadLinks);

                File.WriteAllText(path, txt.ToString(), Encoding.UTF8);
                return;
            }

            var links = Da.GetList<PageLinkRecord>();

            // Joining on ToUrl keeps only links that point at a dead URL. Grouping by PageGuid
            // gives one group per page containing at least one of them.
            var groups = (from g in (from url in distinctList join link in links on url equals link.ToUrl select link).GroupBy(p => p.PageGuid)
                          // ReSharper disable once UseDeconstruction
                          select new GuidGroup<Guid, List<PageLinkRecord>>(g.Key, g.ToList())).ToList();

            // A group with no resource record of the same PageGuid is dropped. A hyperlink written
            // several times on one page is listed once.
            var pages = (from g in groups
                         join page in list on g.PageGuid equals page.PageGuid
                         // ReSharper disable once UseDeconstruction
                         select new UrlLinks<string, List<string>>(page.ObjectUrl, g.Links.Select(p => p.HyperLink).Distinct().ToList())).ToList();

            // The count is of pages left after the join, not of dead URLs.
            txt.AppendLine(string.Format(ReportTexts.DeadLinkPageCount, pages.Count));
            txt.AppendLine(ReportTexts.DeadLinkTableStart);

            var index = 0;
            foreach (var item in pages)
            {
                // Row numbers start at 1.
                index++;
                // The page URL fills both the href and the link text.
                txt.Append(string.Format(ReportTexts.DeadLinkRowStart, index, item.PageUrl, item.PageUrl));

                foreach (var p in item.Links)
                {
                    txt.Append(string.Format(ReportTexts.LineItem, p));
                }

                txt.AppendLine(ReportTexts.RowEnd);
            }

            txt.AppendLine(ReportTexts.TableEnd);

            File.WriteAllText(path, txt.ToString(), Encoding.UTF8);
        }
    }
}
