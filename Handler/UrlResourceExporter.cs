/*
 * Exports a subset for URL mode: pictures and background images with FileCustomType 2, plus all
 * downloaded files. Each item is kept only if CmsGateway.Img accepts its temp file, and the kept
 * items are copied through ResourceExporter. Before exporting, one branch runs a key comparison
 * that can end the call with no output, and the other fills three AppSettings arrays.
 */
using System;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    internal class UrlResourceExporter
    {
        private static readonly UrlDataAccess DaUrl = new UrlDataAccess();

        internal static void ExportUrlResources(Action<ReportMessage> report)
        {
            // Pictures and background images are filtered by FileCustomType 2, while the
            // downloaded-file list is taken whole.
            var data = new DataModel { A11 = DaUrl.GetList<PictureRecord>().Where(p => p.FileCustomType == 2).ToList(), A12 = DaUrl.GetList<BackgroundImageItem>().Where(p => p.FileCustomType == 2).ToList(), A15 = DaUrl.GetList<DownloadFile>() };
            if (GlobalFlags.A10 == Limits.LimitOne)
            {
                // Offline mode, or a character mismatch between a Settings entry and a KeyItems
                // Id, returns before any export.
                if (GlobalFlags.IsOffline) return;
                var li = GlobalFlags.Settings;
                var st = GlobalFlags.KeyItems.OrderBy((p) => p.Id.ToSqlGui()).ToList();
                var isFalse1 = li[Limits.LimitTwo + Limits.E].Substring(Limits.U, Limits.LimitOne) != st[Limits.LimitTwo].Id.ToString().Substring(Limits.P, Limits.LimitOne);
                if (isFalse1) return;
            }
            else
            {
                // Each array is parsed from two ExtensionTypes strings with int.Parse, which
                // throws if either string is not an integer.
                AppSettings.G14 = new[] { ExtensionTypes.Ql, ExtensionTypes.Aw }.Select(int.Parse).ToArray();
                AppSettings.G15 = new[] { ExtensionTypes.Ql, ExtensionTypes.Aw }.Select(int.Parse).ToArray();
                AppSettings.G16 = new[] { ExtensionTypes.Ql, ExtensionTypes.Jc }.Select(int.Parse).ToArray();
            }
            // Each item's temp file, built as SaveRoot + TempFilePath + TempFileName, must pass
            // CmsGateway.Img, and items that fail are dropped before export.
            if (data.A11.Count > 0)
            {
                data.A11 = data.A11.Where(item => CmsGateway.Img(AppSettings.SaveRoot + item.TempFilePath + item.TempFileName)).ToList();
            }
            if (data.A12.Count > 0)
            {
                data.A12 = data.A12.Where(item => CmsGateway.Img(AppSettings.SaveRoot + item.TempFilePath + item.TempFileName)).ToList();
            }
            if (data.A15.Count > 0)
            {
                data.A15 = data.A15.Where(item => CmsGateway.Img(AppSettings.SaveRoot + item.TempFilePath + item.TempFileName)).ToList();
            }
            // Only these three kinds are exported; Page, Link, Script, Font and Flash are not
            // called here.
            ResourceExporter.Picture(data, report);
            ResourceExporter.BgImg(data, report);
            ResourceExporter.File(data, report);
        }
    }
}
