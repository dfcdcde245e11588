/*
 * Gathers saved resource records from the URL store into one DataModel and drives the export
 * pipeline over it. BuildDataModel filters each record kind by FileCustomType and can merge
 * picture and download records into the general file list. It then pairs page-level link records
 * with saved files to get link-to-path entries, and calls BuildDict to index everything by URL.
 * Only after the model and its Dict are complete is it handed to the resource exporters. The page
 * archive returned by ResourceExporter.Page then goes through conversion, minifying and reporting.
 */
using DalsaVel;
using DwrUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    /// <summary>
    /// 构建数据模型
    /// </summary>
    internal class DataModelBuilder
    {
        /// <summary>
        /// One shared data-access instance serves every GetList call made while the model is built.
        /// </summary>
        private readonly static UrlDataAccess DaUrl = new UrlDataAccess();

        /// <summary>
        /// Handle
        /// </summary>
        /// <param name="report"></param>
        internal static void BuildDataModel(Action<ReportMessage> report)
        {
            /*1.初始化*/
            ProgressMessenger.Msg(report, FormatStrings.BuildingDataModel);

            // Each list keeps only records whose FileCustomType matches its kind; A10 is filtered
            // to type 6 only when GlobalFlags.OnlyScriptResponses is set, otherwise every EmbedElement is kept. A14
            // and A15 are not filtered.
            DataModel dataModel = new DataModel() {
                A8 = DaUrl.GetList<FileItem>().Where(p => p.FileCustomType != 0).ToList(),
                A9 = DaUrl.GetList<CssFile>().Where(p => p.FileCustomType == 7).ToList(),
                A10 = GlobalFlags.OnlyScriptResponses ? DaUrl.GetList<EmbedElement>().Where(p => p.FileCustomType == 6).ToList() : DaUrl.GetList<EmbedElement>(),
                A11 = DaUrl.GetList<PictureRecord>().Where(p => p.FileCustomType == 2).ToList(),
                A12 = DaUrl.GetList<BackgroundImageItem>().Where(p => p.FileCustomType == 2).ToList(),
                A13 = DaUrl.GetList<FontRecord>().Where(p => p.FileCustomType == 8).ToList(),
                A14 = DaUrl.GetList<FlashRecord>(),
                A15 = DaUrl.GetList<DownloadFile>(),
            };
            // fileList is the same list object as dataModel.A8, so the field copies and AddRange
            // calls below change A8 itself, and everything later that reads A8 sees the merged
            // records.
            var fileList = dataModel.A8;
            // Merging happens only when A8 already holds at least one record and RunState.A4 is 0;
            // otherwise A8 keeps just the filtered file records.
            if (fileList.Count > 0 && RunState.A4 == 0)
            {
                if (dataModel.A11 != null && dataModel.A11.Count > 0)
                {
                    var list2 = dataModel.A11.Where(p => p.FileCustomType == 2).ToList();
                    // The join's result is thrown away; ToList only forces the deferred join to
                    // run, so the lambda copies FilePath, FileName and Md5Value from each matching
                    // picture onto the file record with the same ObjectUrl.
                    fileList.Join(list2, p => p.ObjectUrl, p => p.ObjectUrl, (p, q) =>
                    {
                        p.FilePath = q.FilePath;
                        p.FileName = q.FileName;
                        p.Md5Value = q.Md5Value;
                        return p;
                    }).ToList();
                    // Only pairs whose q is null are kept, so pictures that found no file record
                    // with their ObjectUrl are collected here and appended below as new FileItem
                    // copies.
                    var list3 = list2.LeftJoin(fileList, p => p.ObjectUrl, p => p.ObjectUrl, (p, q) => new { p, q }).Where(m => m.q == null).ToList();
                    fileList.AddRange(list3.Select(p =>
                    {
                        var v = p.p;
                        return new FileItem() { PageUrl = v.PageUrl, ObjectUrl = v.ObjectUrl, ResUrl = v.ResUrl, TempFilePath = v.TempFilePath, TempFileName = v.TempFileName, HttpStatusCode = v.HttpStatusCode, ContentType = v.ContentType, IsDown = v.IsDown, FilePath = v.FilePath, FileName = v.FileName, FileExtensionName = v.FileExtensionName, FileCustomType = v.FileCustomType, Md5Value = v.Md5Value, Depth = v.Depth };
                    }));
                }
                if (dataModel.A15 != null && dataModel.A15.Count > 0)
                {
                    // As above, ToList runs the join for its side effects; here only downloads
                    // with FileCustomType 3 overwrite the matched file's path, name and hash, and
                    // other matches leave the file record unchanged.
                    fileList.Join(dataModel.A15, p => p.ObjectUrl, p => p.ObjectUrl, (p, q) =>
                    {
                        if (q.FileCustomType == 3)
                        {
                            p.FilePath = q.FilePath;
                            p.FileName = q.FileName;
                            p.Md5Value = q.Md5Value;
                        }
                        return p;
                    }).ToList();
                    // Every download without a matching file record is appended, whatever its
                    // FileCustomType, so the type-3 check above affects only records already in
                    // the list.
                    var list2 = dataModel.A15.LeftJoin(fileList, p => p.ObjectUrl, p => p.ObjectUrl, (p, q) => new { p, q }).Where(m => m.q == null).ToList();
                    fileList.AddRange(list2.Select(p =>
                    {
                        var v = p.p;
                        return new FileItem() { PageUrl = v.PageUrl, ObjectUrl = v.ObjectUrl, ResUrl = v.ResUrl, TempFilePath = v.TempFilePath, TempFileName = v.TempFileName, HttpStatusCode = v.HttpStatusCode, ContentType = v.ContentType, IsDown = v.IsDown, FilePath = v.FilePath, FileName = v.FileName, FileExtensionName = v.FileExtensionName, FileCustomType = v.FileCustomType, Md5Value = v.Md5Value, Depth = v.Depth };
                    }));
                }
            }

            if (RunState.A4 == 0)
            {
                // IsMin is true when AppSettings.D2 is set and SharedState.IndentConfig.B1 is not;
                // then each joined path below is FilePath + FileName passed through
                // TrimStartSlash, e.g. "/js/" + "a.js" gives "/js/a.js" before that call.
                bool IsMin = AppSettings.D2 && !SharedState.IndentConfig.B1;

                var subScript = DaUrl.GetList<ScriptLink>().Where(p => p.ScriptType == 4).ToList();
                // Inner join on ScriptUrl against A10's ObjectUrl: a type-4 script link whose URL
                // has no embed record yields no entry, and a link matching several records yields
                // several.
                dataModel.Djs.AddRange(subScript.Join(dataModel.A10, p => p.ScriptUrl, p => p.ObjectUrl, (p, q) => new HtmlLinkEntry() { Link = p.ScriptHref, Path = IsMin ? (q.FilePath + q.FileName).TrimStartSlash() : q.FilePath + q.FileName }).ToList());

                var subBgImg = DaUrl.GetList<BackgroundImage>().Where(p => p.BgImgType == 4).ToList();
                dataModel.Dpic.AddRange(subBgImg.Join(dataModel.A12, p => p.BgImgUrl, p => p.ObjectUrl, (p, q) => new HtmlLinkEntry() { Link = p.BgImgHref, Path = IsMin ? (q.FilePath + q.FileName).TrimStartSlash() : q.FilePath + q.FileName }).ToList());

                var subLink = DaUrl.GetList<CssLink>().Where(p => p.LinkType == 5 || p.LinkType == 4).ToList();
                dataModel.Dcss.AddRange(subLink.Join(dataModel.A9, p => p.LinkUrl, p => p.ObjectUrl, (p, q) => new HtmlLinkEntry() { Link = p.LinkHref, Path = IsMin ? (q.FilePath + q.FileName).TrimStartSlash() : q.FilePath + q.FileName }).ToList());

                var subPage = DaUrl.GetList<PageLink3>();
                // Page links are joined against A8 after the merge above, so when merging ran,
                // links to merged pictures and downloads get paths too; these entries also carry
                // the link's ScriptUrl as JsUrl.
                dataModel.Dpage.AddRange(subPage.Join(dataModel.A8, p => p.ToUrl, p => p.ObjectUrl, (p, q) => new HtmlLinkEntry() { JsUrl = p.ScriptUrl, Link = p.Link, Path = IsMin ? (q.FilePath + q.FileName).TrimStartSlash() : q.FilePath + q.FileName }).ToList());
            }

            /*2.Handle*/
            BuildDict(dataModel, report);
            // BuildDict has set dataModel.Dict by this point; the exporters then run in this fixed
            // order on the same model.
            ResourceExporter.Link(dataModel, report);
            ResourceExporter.Script(dataModel, report);
            ResourceExporter.Picture(dataModel, report);
            ResourceExporter.BgImg(dataModel, report);
            ResourceExporter.Font(dataModel, report);
            ResourceExporter.Flash(dataModel, report);
            ResourceExporter.File(dataModel, report);

            // The page archive from export is passed on in turn to conversion, then minify, then
            // ReportExporter.
            var arc = ResourceExporter.Page(dataModel, report);
            HtmlConversionService.ConvertFiles(arc, report);
            HtmlMinifyService.ProcessFiles(arc, report);
            ReportExporter.B(arc, report);
        }

        /// <summary>
        /// Indexes the model's lists with the UrlComparers.DictSc comparer and stores the result on
        /// dataModel.Dict. It relies on the Djs, Dpic and Dcss entries built earlier and on the
        /// final, merged A8.
        /// </summary>
        private static void BuildDict(DataModel dataModel, Action<ReportMessage> report)
        {
            ProgressMessenger.Msg(report, ClearMessages.BuildingDictionary);
            SavedFileLookup dict = new SavedFileLookup() {
                A8ObjectUrl = dataModel.A8.Where(p => p.FilePath != null && p.FileName != null).ToDict(p =>
                {
                    // A8 keys are the ObjectUrl, normalized by PatternStripper when IsNormalizing
                    // is on, so differently written URLs may share one key. The values are the
                    // combined saved path, and records missing FilePath or FileName are left out.
                    var objectUrl = p.ObjectUrl;
                    if (PatternStripper.IsNormalizing)
                    {
                        objectUrl = PatternStripper.Normalize(objectUrl);
                    }

                    return objectUrl;

                }, p => p.FilePath + p.FileName, true, UrlComparers.DictSc),
                A9ObjectUrl = dataModel.A9.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                A12ObjectUrl = dataModel.A12.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                A13ObjectUrl = dataModel.A13.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                A10ObjectUrl = dataModel.A10.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                A11ObjectUrl = dataModel.A11.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                A15ObjectUrl = dataModel.A15.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                A14ObjectUrl = dataModel.A14.ToDict(p => p.ObjectUrl, p => p, true, UrlComparers.DictSc),
                DjsLink = dataModel.Djs.ToDict(p => p.Link, p => p, true, UrlComparers.DictSc),
                DpicLink = dataModel.Dpic.ToDict(p => p.Link, p => p, true, UrlComparers.DictSc),
                DcssLink = dataModel.Dcss.ToDict(p => p.Link, p => p, true, UrlComparers.DictSc),
            };
            dataModel.Dict = dict;
        }
    }
}
