/*
 * Picks the export step for the current crawl mode. Three modes each run a single writer for URL
 * resources, the URL list or the broken-link report, and return. The InstagramComposerModel mode
 * builds the data model and writes the download report, then, having no return, reaches the same
 * final call that every remaining mode makes.
 */
using System;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class ExportByType
    {
        internal static void ExportByType2(Action<ReportMessage> report)
        {
            if (AppSettings.CurrentMode == CrawlMode.M4Composer)
            {
                UrlResourceExporter.ExportUrlResources(report);
                return;
            }
            if (AppSettings.CurrentMode == CrawlMode.M5Composer)
            {
                UrlListWriter.WriteUrlList(report);
                return;
            }
            if (AppSettings.CurrentMode == CrawlMode.M6Composer)
            {
                LinkReportWriter.WriteBrokenLinkReport(report);
                return;
            }
            if (AppSettings.CurrentMode == CrawlMode.InstagramComposerModel)
            {
                DataModelBuilder.BuildDataModel(report);
                DownloadReportWriter.WriteDownloadReport(report);
            }
            DataModelBuilder.BuildDataModel(report);
        }
    }
}
