/*
 * Writes the decoded, de-duplicated URLs of type-1 resource records to text files in the save
 * directory, one URL per line in UTF-8. Up to 5000 URLs go into a single file; larger sets are
 * split into numbered part files, written batch by batch with a progress message for each.
 */
using DwrUtility;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// ItxUrl
    /// </summary>
    internal class UrlListWriter
    {
        /// <summary>
        /// url
        /// </summary>
        /// <param name="report"></param>
        internal static void WriteUrlList(Action<ReportMessage> report)
        {
            /*1.初始化*/
            ProgressMessenger.Msg(report, ReportTexts.BuildingUrlList);

            // Largest number of URLs per file; it also decides between the single-file and
            // part-file branches.
            int subLen = 5000;
            // Blank URLs are dropped before decoding, and Distinct runs on the decoded text, so
            // two encodings of the same URL are written once.
            var sub = new TableDataAccess().GetList<ResourceRecord>().Where(p => p.FileCustomType == 1 && !p.ObjectUrl.IsWhiteSpace()).Select(p => HttpUtility.UrlDecode(p.ObjectUrl)).Distinct().ToList();
            if (sub.Count <= subLen)
            {
                string filePath = string.Format(ReportTexts.UrlListFile, FilePaths.GetSaveDirPath());

                filePath.CreateDirByFilePath();
                File.WriteAllText(filePath, string.Join("\r\n", sub), Encoding.UTF8);
            }
            else
            {
                // ps is the part count rounded up, e.g. 12001 URLs give 2 + 1 = 3 parts; x is
                // raised before each message, so parts are numbered from 1 and that number goes
                // into the file name.
                int x = 0; int ps = sub.Count / subLen + ((sub.Count % subLen) > 0 ? 1 : 0);
                sub.ForBatch(subLen, (items, start, end) =>
                {
                    ProgressMessenger.Msg(report, string.Format(ReportTexts.WritingFile, ++x, ps, start, end));

                    string filePath = string.Format(ReportTexts.UrlListPartFile, FilePaths.GetSaveDirPath(), x);

                    filePath.CreateDirByFilePath();
                    File.WriteAllText(filePath, string.Join("\r\n", items), Encoding.UTF8);
                });
            }
        }
    }
}
