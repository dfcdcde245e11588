using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using DwrUtility;
using DwrUtility.Https;
using HtmlAgilityPack;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;

namespace Tool.Handler
{
    internal class PageSearcher
    {
        #region 委托属性
        private Action<ExecuteResult> Rp { get; }
        #endregion
        #region 数据对象
        private SearchResultStore<UrlRecord> Da { get; }
        private SearchResultStore<PageLink2> DaPage { get; }
        private SearchOptions Options { get; }
        #endregion
        #region 请求参数
        private HttpRequestParam Pam { get; } = new HttpRequestParam
        {
            AllowAutoRedirect = false,
            DownloadTimeout = 10000
        };
        #endregion
        #region 常量属性
        private Regex Reg { get; } = new Regex("(<meta[^>]+?http-equiv[ =\"']+?refresh[^>]+?content[^>]+?>)|(<meta[^>]+?content[^>]+?http-equiv[ =\"']+?refresh[^>]+?>)", Compare.Sic);
        private Regex Reg2 { get; } = new Regex("(?<=url[ ='\"]+)([^ ='\"]+?)(?=[ '\"])", Compare.Sic);
        private string Path { get; }
        private Random Rd { get; } = new Random();
        #endregion
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        internal PageSearcher(SearchOptions pm, Action<ExecuteResult> rp)
        {
            // Cache folder is per site (Options.Domain), so results for different sites never share
            // page files.
            SharedState.TempSaveDir = $"Cache/Qi_{pm.Domain}";
            Path = AppSettings.SaveRoot + SharedState.TempSaveDir + "/";
            ObjectExt.CreateDir(Path);

            Da = new SearchResultStore<UrlRecord>();
            DaPage = new SearchResultStore<PageLink2>();
            Rp = rp;
            Options = pm;
        }
        #endregion
        #region 处理方法
        /// <summary>
        /// Walks result pages 1..Options.B, caching each page as "{pn}.html", then resolves every
        /// stored link that has no target yet and reports one summary; s marks a stop on a block
        /// page or a failed resolve.
        /// </summary>
        internal void Crawl(int size)
        {
            string u = string.Empty;
            var pn = 0;
            var s = false;
            var msg = string.Empty;
            List<string> li = null;
            while (pn < Options.PageCount)
            {
                var pv = pn;
                pn++;
                var f = $"{Path}{pn}.html";
                // A cached page is skipped without reloading; u is cleared, so the next uncached
                // page rebuilds its address below instead of reusing the skipped page's link.
                if (File.Exists(f))
                {
                    u = string.Empty;
                    continue;
                }

                if (u.IsWhiteSpace())
                {
                    if (pn == 1)
                    {
                        u = $"{ApiEndpoints.Base}s?wd=site%3A{Options.Domain}&pn={0}&rn={size}&ie=utf-8";
                    }
                    else
                    {
                        // Prefers the newest "next page" link saved by an earlier run for this
                        // page number; without one, it falls back to an offset address, e.g. size
                        // 50 and page 3 gives pn=100.
                        var tp = DaPage.GetList().Where(p => p.A == pn).OrderByDescending(p => p._id).FirstOrDefault();
                        if (tp != null)
                        {
                            u = tp.B;
                        }
                        else
                        {
                            u = $"{ApiEndpoints.Base}s?wd=site%3A{Options.Domain}&pn={(pn - 1) * size}&rn={size}&ie=utf-8";
                        }
                    }
                }
                if (!LoadPage(u, pn, out var d3))
                    break;
                // A verification page or the bare home page means results were refused; stop
                // paging and keep the HTML for the failure report.
                if (d3.IsContains("<title>百度安全验证</title>") || d3.IsContains("<title>百度一下，你就知道</title>"))
                {
                    msg = d3;
                    s = true;
                    break;
                }
                // Fills li with the result links of this page and returns page-number-to-link
                // pairs used to find the next page.
                var x = CmsGateway.Rpg(d3, ref li, pn, p => Msg(p));
                Da.Add(li.Select(p => new UrlRecord { C = pn, A = p }).ToList());
                var n = string.Empty;
                // Only the link for exactly pn + 1 counts; no such link ends paging after this
                // page.
                var q = (x.FirstOrDefault(p => p.Key == pn + 1)?.Value);
                if (!q.IsWhiteSpace())
                {
                    n = new Uri(ApiEndpoints.Base).ToAbsoluteUrl(
                        q);
                    DaPage.Add(new PageLink2 { A = pn + 1, B = n });
                }
                // Pages that yielded no links are not cached, so a later run fetches them again.
                if (li.Count > 0)
                {
                    File.WriteAllText(f, d3, Encoding.UTF8);
                }
                if (n.IsWhiteSpace())
                    break;
                u = n;
            }

            // Records with an empty B are still unresolved, including ones left from earlier runs,
            // so a rerun retries them.
            var bs = Da.GetList().Where(p => p.B.IsWhiteSpace()).OrderBy(p => p.C).ToList();
            if (bs.Count > 0)
            {
                for (var i = 0; i < bs.Count; i++)
                {
                    var po = bs[i];
                    var k = new LastResponse();
                    var do2 = ResolveTarget(po.A, ref k);
                    if (do2 == null)
                    {
                        Msg($"第{po.C}页：解析地址{i + 1}/{bs.Count}\r\n{po.A}\r\n\r\n指向地址：解析失败了");
                        // A failed resolve also sets s, so the summary reports partial success
                        // even when paging finished normally.
                        msg = k.Value;
                        s = true;
                    }

                    else
                    {
                        po.B = HttpUtility.UrlDecode(do2);
                        Msg($"第{po.C}页：解析地址{i + 1}/{bs.Count}\r\n{po.A}\r\n\r\n指向地址：{po.B}");
                        Da.Update(po);
                    }
                }
            }


            // Records for pages beyond the current limit, kept from earlier runs, are left out of
            // the totals.
            var ls = Da.GetList().Where(p => p.C <= Options.PageCount).OrderBy(p => p.C).ToList();
            if (s)
            {
                if (ls.Count > 0)
                {
                    // Both counts are after Distinct, so repeated targets or links count once and
                    // the total can be less than the stored records.
                    var ds = ls.Where(p => p.B.IsNoWs()).Select(p => p.B).Distinct().ToList();
                    var es = ls.Where(p => p.B.IsWhiteSpace()).Select(p => p.A).Distinct().ToList();
                    ProgressMessenger.Msg(Rp, new ExecuteResult
                    {
                        Title = $"执行部分成功，共 {ds.Count + es.Count} 条网址，成功网址 {ds.Count} 条，失败网址 {es.Count} 条",
                        Message = string.Join("\r\n", ds),
                        Error = $"第{pn}页起被百度安全验证拦截，请过段时间再试。"
                    });
                }
                else
                {
                    ProgressMessenger.Msg(Rp, new ExecuteResult
                    {
                        Title = "执行失败",
                        Message = msg,
                        Error = $"第{pn}页起被百度安全验证拦截，请过段时间再试。"
                    });
                }
            }
            else
            {
                var ds = ls.Where(p => p.B.IsNoWs()).Select(p => p.B).Distinct().ToList();
                var es = ls.Where(p => p.B.IsWhiteSpace()).Select(p => p.A).Distinct().ToList();
                ProgressMessenger.Msg(Rp, new ExecuteResult
                {
                    Title = $"执行完成，共 {ds.Count + es.Count} 条网址，成功网址 {ds.Count} 条，失败网址 {es.Count} 条",
                    Message = string.Join("\r\n", ds)
                });
            }
        }

        /// <summary>
        /// Follows one redirect link to its target; ts counts attempts, so at most two requests (ts
        /// 0 and 1) are made before null is returned.
        /// </summary>
        private string ResolveTarget(string u, ref LastResponse msg, int ts = 0)
        {
            if (ts > 1)
            {
                return null;
            }
            try
            {
                var r = HttpRequestHelper.GetData(u, Pam);
                if (r == null)
                {
                    return ResolveTarget(u, ref msg, ts + 1);
                }
                msg.Value = r.Content;
                // Auto-redirect is off in Pam, so the target is read from the Location header
                // rather than followed.
                if (r.Headers != null && r.Headers.Count > 1 && r.Headers.TryGetValue("Location", out var r5))
                {
                    return r5;
                }
                if (r.Content.IsWhiteSpace())
                {
                    return ResolveTarget(u, ref msg, ts + 1);
                }
                // With no header, the target is taken from the first meta refresh tag in the body;
                // only the first match is used.
                var h = Reg.Matches(r.Content);
                if (h.Count == 0 || h[0].Value.IsWhiteSpace())
                {
                    msg.Value = r.Content;
                    return ResolveTarget(u, ref msg, ts + 1);
                }
                var rs = h[0].Value;
                var m = Reg2.Match(rs);
                if (!m.Success)
                {
                    return ResolveTarget(u, ref msg, ts + 1);
                }
                // A value that does not parse as a URI counts as a failed attempt, not as a
                // result.
                if (m.Value.ToUri() == null)
                {
                    return ResolveTarget(u, ref msg, ts + 1);
                }
                return m.Value;
            }
            catch (Exception ex)
            {
                // Keeps earlier response text in preference to the exception, so the caller
                // reports what the server actually sent.
                if (msg.Value.IsWhiteSpace())
                {
                    msg.Value = ex.ToString();
                }
                return ResolveTarget(u, ref msg, ts + 1);
            }
        }


        private bool LoadPage(string url, int pn, out string c)
        {
            c = null;
            // When GlobalFlags.IsTrial is false, only pages 1 and 2 are loaded; otherwise the
            // configured page count is the limit.
            if (!GlobalFlags.IsTrial)
            {
                if (pn > 2)
                    return false;
            }
            else
            {
                if (pn > Options.PageCount)
                    return false;
            }
            Msg($"第{pn}页：开始加载页面");
            return GetContent(url, out c);
        }
        /// <summary>
        /// A non-OK or empty response fails at once; only an exception is retried, and only once.
        /// </summary>
        private bool GetContent(string u, out string c, int ts = 0)
        {
            try
            {
                // Unlike ResolveTarget this passes no request settings, so redirects are handled
                // by the helper's defaults.
                var d2 = HttpRequestHelper.GetData(u, null);
                if (d2 == null || !d2.IsSuccessful || d2.StatusCode != HttpStatusCode.OK ||
                    d2.Content.IsWhiteSpace())
                {
                    c = null;
                    return false;
                }

                c = d2.Content;
                return true;
            }
            catch (Exception)
            {
                if (ts > 0)
                {
                    c = null;
                    return false;
                }
                return GetContent(u, out c, ts + 1);
            }
        }
        #endregion

        #region 方法 -- 提示信息
        private void Msg(string msg)
        {
            ProgressMessenger.Msg(Rp, new ExecuteResult
            {
                Title = "输出消息",
                Message = msg
            });
        }
        #endregion
    }
}
