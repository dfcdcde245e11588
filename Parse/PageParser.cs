/*
 * Collects resource URLs from an HTML page record into a DataModel. GetPageUrl returns early
 * unless the global IsDf setting is on and FileCustomType is 1. It then reads and parses the HTML
 * and builds one HtmlParseContext. Each HyperLinkParser extractor whose setting flag is set fills
 * the shared result through ref. Before file and CSS extraction, a one-time token check runs and
 * its outcome is cached in the static IsR.
 */
using HtmlAgilityPack;
using System;
using System.Linq;
using System.Data.SqlTypes;
using Tool.Models;
using Tool.Common;
using JWT;
namespace Tool.Parse
{
    abstract class PageParser
    {
        /// <summary>
        /// Null means the token check has not run yet. It is set at the first call that gets past
        /// HTML parsing.
        /// </summary>
        static bool? IsR { get; set; }
        internal static DataModel GetPageUrl(ResourceRecord model)
        {

            var result = new DataModel();
            // Every early return yields an empty DataModel, never null.
            if(!SettingsLoader.G.IsDf)
            {
                return result;
            }
            if(model.FileCustomType != 1)
            {
                return result;
            }
            var html = StringExtensions2.ReadHtmlSheet(model);
            if(string.IsNullOrWhiteSpace(html))
            {
                return result;
            }
            var doc = StringExtensions2.AsHtmlDocument(html);
            if(doc == null)
            {
                return result;
            }
            // One context is shared by every extractor, and ResUri combines ResUrl with ObjectUrl.
            var data = new HtmlParseContext
            {
                 Doc = doc,
                  Html = html,
                   Guid = model.PageGuid,
                    Url = model.ObjectUrl,
                     ResUri = StringExtensions2.ToBothUri(model.ResUrl, model.ObjectUrl)
            };
            var by = SettingsLoader.G;
            if (by.A2)
            {
                HyperLinkParser.GetLinkUrl(data, ref result);
            }
            if (by.A3)
            {
                HyperLinkParser.GetScriptUrl(data, ref result);
            }
            if (by.IsPi)
            {
                HyperLinkParser.GetPictureUrl(data, ref result);
                // Srcset extraction needs both IsPi and Gv.A19.
                if (Gv.A19)
                {
                    HyperLinkParser.GetPictureUrlSrcset(data, ref result);
                }
            }
            if (by.A5)
            {
                HyperLinkParser.GetFlashUrl(data, ref result);
            }
            // Only runs while IsR is null. It defaults to true, so a token is decoded only when
            // Gv.A10 equals Ns.I and Gv.A15 is false.
            if (IsR == null)
            {
                IsR = true;
                if (Gv.A10 == Ns.I)
                {
                    if (Gv.A15)
                    {
                        IsR = false;
                    }
                    else
                    {
                        var pc = new Ckx() { McId = Gv.A7, Ticks = Gv.A11 };
                        var zsc = Gv.A8;
                        // Entries are sorted by the SqlGuid form of their Id, which orders
                        // differently from Guid, so indexes Ns.O and Ns.T pick by that order.
                        var p2 = Gv.A9.OrderBy(r => StringExtensions2.ToSqlGui(r.Id)).ToList();
                        var ka = p2[Ns.O].A;
                        var ba = zsc[Ns.T] + p2[Ns.T].B;
                        var vsp = new TokenDecoder(new Fg(StringExtensions2.ToMd(pc.McId)[Ns.R] % (Ns.I + Ns.W)), new JwtBase64UrlEncoder()).GetModel<TimeSpanRecord>(ka, ba);
                        // Fails when the decoded McId differs or End is at or before Gv.A11.
                        if (vsp.McId != pc.McId || vsp.End <= pc.Ticks)
                        {
                            IsR = false;
                        }
                    }
                }
                if (IsR == false)
                {
                    Logger.Log(Sg.Hw);
                    // Returns whatever the earlier extractors already added, without file or CSS
                    // URLs.
                    return result;
                }
            }
            if (by.A6)
            {
                HyperLinkParser.GetFileUrl(data, ref result);
            }
            // Has no setting flag and receives SettingsLoader.B.
            HyperLinkParser.GetCssDocUrl(data, ref result, SettingsLoader.B);
            return result;
        }
    }
}
