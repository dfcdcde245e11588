using System;
using System.Collections.Generic;
using Tool.Common;
using Tool.Models;

namespace Tool.Handler
{
    internal class ScrapeRunner
    {
        /// <summary>
        /// The result comes from RunSteps, so it is null in modes D, E and F.
        /// </summary>
        internal static List<PageLink3> RunResourceScrape(CrawlState dym, Action<ReportMessage> report)
        {
            return RunSteps(new RunStepHandlers
            {
                OtherStep = (int ps) => ResourceCollector.CollectAndSaveResources(report, ps, dym)
            }, report);
        }

        internal static void RunPageScrape(CrawlState dym, Action<ReportMessage> report)
        {
            RunSteps(new RunStepHandlers
            {
                PictureStep = delegate (int ps)
                {
                    // In mode D, background images run only when DownloadBackgroundImages is set and run before
                    // pictures. Fonts and Flash are not run in this mode.
                    if (AppSettings.DownloadBackgroundImages)
                    {
                        BgImageJob.Run(report, ps, dym);
                    }

                    PictureJob.Run(report, ps, dym);
                    DownloadedStateJob.Run(report, ps, dym);
                },
                OtherStep = delegate (int ps)
                {
                    PictureJob.Run(report, ps, dym);
                    BgImageJob.Run(report, ps, dym);
                    FontJob.Run(report, ps, dym);
                    FlashJob.Run(report, ps, dym);
                    DownloadedStateJob.Run(report, ps, dym);

                    // Page scraping returns no links, so RunPageScrape yields null.
                    return null;
                }
            }, report);
        }

        /// <summary>
        /// Modes E and F do nothing, including the progress report. Mode D runs PictureStep and never
        /// returns links; every other mode runs OtherStep.
        /// </summary>
        private static List<PageLink3> RunSteps(RunStepHandlers handlers, Action<ReportMessage> report)
        {
            if (AppSettings.CurrentMode == CrawlMode.E)
            {
                return null;
            }

            if (AppSettings.CurrentMode == CrawlMode.F)
            {
                return null;
            }

            // The total count is read once, and the same value is passed to every job in the step.
            var ps = Scheduler.GetTotalCount();
            List<PageLink3> result = null;
            if (AppSettings.CurrentMode == CrawlMode.D)
            {
                handlers.PictureStep?.Invoke(ps);
            }
            else
            {
               result = handlers.OtherStep?.Invoke(ps);
            }

            DownloadJobBase.ReportProgress(report);
            return result;
        }
    }
}
