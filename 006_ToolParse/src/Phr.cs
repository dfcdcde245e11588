using HtmlAgilityPack;
using System;
using System.Linq;
using System.Data.SqlTypes;
using Tool.Models;
using Tool.Common;
namespace Tool.Parse
{
    abstract class Phr
    {
        static bool? IsR { get; set; }
        internal static D1 GetPageUrl(D60 model)
        {

            var result = new D1();
            // Every early return yields an empty DataModel, never null.
            if(!Ndf.G.IsDf)
            {
                return result;
            }
            if(model.FileCustomType != 1)
            {
                return result;
            }
            var html = Obe.ReadHtmlSheet(model);
            if(string.IsNullOrWhiteSpace(html))
            {
                return result;
            }
            var doc = Obe.AsHtmlDocument(html);
            if(doc == null)
            {
                return result;
            }
            var data = new D3
            {
                 Doc = doc,
                  Html = html,
                   Guid = model.PageGuid,
                    Url = model.ObjectUrl,
                     ResUri = Obe.ToBothUri(model.ResUrl, model.ObjectUrl)
            };
            var by = Ndf.G;
            if (by.A2)
            {
                Fph.GetLinkUrl(data, ref result);
            }
            if (by.A3)
            {
                Fph.GetScriptUrl(data, ref result);
            }
            if (by.IsPi)
            {
                Fph.GetPictureUrl(data, ref result);
                // Srcset links are collected only when pictures are enabled.
                if (Gv.A19)
                {
                    Fph.GetPictureUrlSrcset(data, ref result);
                }
            }
            if (by.A5)
            {
                Fph.GetFlashUrl(data, ref result);
            }
            // Cached in a static, so the licence check runs only on the first call in the process;
            // later calls skip this block.
            if (IsR == null)
            {
                // Defaults to passing; the check below applies only when Gv.A10 equals Ns.I.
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
                        // Sorted by SqlGuid order, which compares bytes differently from Guid, so
                        // the same entries are picked whatever the input order.
                        var p2 = Gv.A9.OrderBy(r => Obe.ToSqlGui(r.Id)).ToList();
                        var ka = p2[Ns.O].A;
                        var ba = zsc[Ns.T] + p2[Ns.T].B;
                        var vsp = new Dej(new Fg(Obe.ToMd(pc.McId)[Ns.R] % (Ns.I + Ns.W)), new F6()).GetModel<Rif>(ka, ba);
                        // Fails when the decoded model belongs to another McId or its End is at or
                        // before the current ticks.
                        if (vsp.McId != pc.McId || vsp.End <= pc.Ticks)
                        {
                            IsR = false;
                        }
                    }
                }
                if (IsR == false)
                {
                    Loh.Log(Sg.Hw);
                    // Returns what was collected so far, without file or CSS document links.
                    return result;
                }
            }
            if (by.A6)
            {
                Fph.GetFileUrl(data, ref result);
            }
            Fph.GetCssDocUrl(data, ref result, Ndf.B);
            return result;
        }
    }
}
