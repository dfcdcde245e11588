/*
 * Brings downloadable file records in line with stored resource records, then downloads the rest.
 * A file counts as done when its stored record has status 200, IsDown set and a temp file that
 * exists on disk. For those files the stored fields are copied onto the matching DownloadFile.
 * Start then downloads the entries still not marked downloaded, and both the restored and the
 * newly downloaded entries are saved through UpdateData.
 */
using DwrUtility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 文件(DownFile)
    /// </summary>
    internal class DownloadedStateJob : DownloadJobBase
    {
        internal static void Run(Action<ReportMessage> report, int ps, CrawlState dym)
        {
            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.DownloadedFiles);

            var a0 = DaUrl.GetList<DownloadFile>();

            ProgressMessenger.Msg(report, ExtensionTypes.Organizing + AppConstants.DownloadedFiles + "..");

            //检查已经下载的文件是否真正存在，要是文件不存着则重新下载
            var dbDown = Database.GetList<ResourceRecord>().Where(p => p.HttpStatusCode == 200 && p.IsDown
                  && File.Exists(AppSettings.SaveRoot + p.TempFilePath + p.TempFileName)).ToList();

            // The join mutates the a0 items in place and is forced by ToList before Start runs.
            // Because IsDown is copied as true, Start skips these items. An ObjectUrl matching
            // several stored records appears once per match.
            var alist2 = a0.Join(dbDown, p => p.ObjectUrl, q => q.ObjectUrl, (p, q) =>
                          {
                              p.TempFilePath = q.TempFilePath;
                              p.TempFileName = q.TempFileName;
                              p.HttpStatusCode = q.HttpStatusCode;
                              p.ContentType = q.ContentType;
                              p.FileExtensionName = q.FileExtensionName;
                              p.IsDown = q.IsDown;
                              p.FilePath = q.FilePath;
                              p.FileName = q.FileName;
                              p.Md5Value = q.Md5Value;
                              p.Depth = q.Depth;
                              p.ResUrl = q.ResUrl;
                              p.FileHeaderName = q.FileHeaderName;
                              return p;
                          }).ToList();

            ProgressMessenger.Msg(report, ExtensionTypes.Downloading + AppConstants.DownloadedFiles);

            var alist = Start(a0, ItemKind.File, report, ps, dym);

            // Restored items are added so that their copied fields are saved along with the new
            // downloads.
            alist.AddRange(alist2);

            UpdateData(alist, report);
        }
    }
}
