/*
 * Writes list files that name the output files, and an optional content file, into the save
 * directory. Configure copies the run's settings into an ExportOptions held in a static property.
 * SaveExports reads those options, sends a progress message for each part and calls the writers.
 * If Configure has not produced options, nothing is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DwrUtility;
using Tool.Models;

namespace Tool.Common
{
    /// <summary>
    /// Holds one run's export settings after validation.
    /// </summary>
    internal class ExportOptions
    {
        public bool ExportReports { get; set; }
        public bool ExportIndex { get; set; }
        public string IndexContent { get; set; }
        public int FileLimit { get; set; }
        public string Domain { get; set; }

        /// <summary>
        /// 已授权（AppGlobals.A19）
        /// </summary>
        internal static bool A19 => AppGlobals.A19;
    }
    internal class ReportExporter
    {
        private static ExportOptions Options { get; set; }

        /// <summary>另名：A / B（生成文件）</summary>
        internal static void A(ScanModel m) => Configure(m);

        internal static void B(List<FileItem> list, Action<ProgressInfo> report) => SaveExports(list, report);

        /// <summary>
        /// Options stays null, and SaveExports does nothing, unless reports or the index file are
        /// requested. A file limit outside 1..50000 falls back to 5000.
        /// </summary>
        internal static void Configure(ScanModel m)
        {
            Options = null;

            if (!AppGlobals.A19)
            {
                return;
            }

            // S1 requests the file lists and S2 the content file. With neither set, Options stays
            // null.
            if (!m.S1 && !m.S2)
            {
                return;
            }

            // For example, S4 set to 0 or 60000 becomes 5000, while 1 and 50000 are kept.
            int num = m.S4;
            if (num < 1 || num > 50000)
            {
                num = 5000;
            }

            // A null S3 is stored as an empty string.
            Options = new ExportOptions
            {
                ExportReports = m.S1,
                ExportIndex = m.S2,
                IndexContent = m.S3 ?? "",
                FileLimit = num,
                Domain = m.S5,
            };
        }
        /// <summary>
        /// The file lists are written before the content file, and each is preceded by its progress
        /// message.
        /// </summary>
        internal static void SaveExports(List<FileItem> list, Action<ProgressInfo> report)
        {
            if (Options == null)
            {
                return;
            }

            string dir = UrlHelper.GetSaveDirPath();

            if (Options.ExportReports)
            {
                StringExtensions2.Msg(report, PathTextCache.PathText01);
                WriteFileLists(list, dir, Options.FileLimit, Options.Domain);
            }

            if (Options.ExportIndex)
            {
                StringExtensions2.Msg(report, PathTextCache.PathText02);
                WriteContent(Options.IndexContent, dir);
            }
        }
        /// <summary>
        /// Lists only output files that exist on disk. Up to num files go into one list; more are
        /// split into batches of num, each written to a numbered file, with an index list linking
        /// those files.
        /// </summary>
        private static void WriteFileLists(List<FileItem> rs, string dir, int num, string dm)
        {
            if (rs.Count == 0)
            {
                return;
            }

            // The existence check formats dir, FilePath and FileName with PathText13. Items whose
            // file is missing appear in no list at all.
            var d6s = rs.Where(p => File.Exists(string.Format(PathTextCache.PathText13, dir, p.FilePath, p.FileName))).ToList();
            if (d6s.Count == 0)
            {
                return;
            }

            // One date string, taken from today's date, is used on every line written in this
            // call.
            string dt = DateTime.Today.ToString(PathTextCache.PathText03);

            // For example, num 5000 with 12000 existing files gives batches of 5000, 5000 and
            // 2000. These go to files numbered 1, 2 and 3, and the PathText04 path then holds an
            // index of those names instead of the files.
            if (d6s.Count <= num)
            {
                string ph = string.Format(PathTextCache.PathText04, dir);
                WriteFileList(d6s, dt, ph, dm);
                return;
            }

            // Collects each batch file name in order, for the index.
            var list = new List<string>();

            int i = 1;
            d6s.ForBatch(num, items =>
            {
                // Batch file numbers start at 1 and follow batch order.
                string filePath = $"{string.Format(PathTextCache.PathText05, i)}";
                string ph = string.Format(PathTextCache.PathText06, dir, filePath);
                WriteFileList(items, dt, ph, dm);

                list.Add(filePath);

                i++;
            });

            // This is the same path as the single-list case, so the index takes the place of that
            // list.
            string s = string.Format(PathTextCache.PathText04, dir);
            WriteIndexList(list, dt, s, dm);
        }
        private static void WriteFileList(List<FileItem> list, string dt, string ph, string dm)
        {
            var sb = new StringBuilder();
            sb.AppendLine(PathTextCache.PathText07);
            sb.AppendLine(PathTextCache.PathText08);
            foreach (var item in list)
            {
                // Each line is formatted from the domain, path, name and date. A null domain
                // formats as empty text.
                sb.AppendLine(string.Format(PathTextCache.PathText16, dm, item.FilePath, item.FileName, dt));
            }
            sb.AppendLine(PathTextCache.PathText09);

            // Written as UTF-8 with a byte order mark.
            File.WriteAllText(ph, sb.ToString(), new UTF8Encoding(true));
        }
        /// <summary>
        /// Uses the same layout as WriteFileList, with its own header and footer and one line per
        /// batch file.
        /// </summary>
        private static void WriteIndexList(List<string> list, string dt, string ph, string dm)
        {
            var sb = new StringBuilder();
            sb.AppendLine(PathTextCache.PathText07);
            sb.AppendLine(PathTextCache.PathText10);
            foreach (var item in list)
            {
                sb.AppendLine(string.Format(PathTextCache.PathText17, dm, item, dt));
            }
            sb.AppendLine(PathTextCache.PathText11);

            File.WriteAllText(ph, sb.ToString(), new UTF8Encoding(true));
        }
        private static void WriteContent(string s, string dir)
        {
            string ph = string.Format(PathTextCache.PathText12, dir).CreateDirByFilePath();
            // The content is written as given, with a byte order mark, replacing any existing
            // file.
            File.WriteAllText(ph, s, new UTF8Encoding(true));
        }
    }
}
