/*
 * Builds one shared web proxy from a ScanModel and hands it out by request kind. Initialize passes
 * the same A10, A15 and A8/A9 gate used elsewhere. It then needs M1 above zero and a host in M2,
 * and only then stores the proxy. GetProxyForType returns the proxy only when the flag for that
 * kind in SharedState.Config is on, and null otherwise.
 */
using System;
using System.Linq;
using System.Net;
using DwrUtility;
using Tool.Models;

namespace Tool.Common
{
    internal class ProxyConfigurator
    {
        static IWebProxy Wpx { get; set; }

        internal static void Initialize(ScanModel r)
        {
            if (AppGlobals.A10 == IntValues.ValueEight)
            {
                if (AppGlobals.A15) return;
                string[] fg = AppGlobals.A8; var g = AppGlobals.A9.OrderBy(p => p.Id.ToSqlGui()).ToList();
                if (fg[IntValues.ValueThree + IntValues.ValueThree].Substring(IntValues.ValueSeven, IntValues.ValueEight) != g[IntValues.ValueThree].Id.ToString().Substring(IntValues.ValueTen, IntValues.ValueEight)) return;
            }
            else return;

            // Wpx is not cleared here, so a proxy stored by an earlier call stays in place when a
            // later call returns early.
            if (r.M1 <= 0) return;
            if ((r.M2 ?? "").IsWhiteSpace()) return;
            // A host without a scheme gets HttpPrefix, then M3 is appended as the port, e.g. host
            // h with port 8080 becomes the prefix plus "h:8080".
            if (!r.M2.IsHttpUrl()) r.M2 = UrlAndFolderNames.HttpPrefix + r.M2;
            var u = $"{r.M2}:{r.M3}".ToUri(); if (u == null) return;
            var p = new WebProxy(u);
            // Credentials are set when either the user name or the password is non-blank, with the
            // blank one passed as an empty string.
            if (!(r.M4 ?? "").IsWhiteSpace() || !(r.M5 ?? "").IsWhiteSpace()) p.Credentials = new NetworkCredential(r.M4 ?? "", r.M5 ?? "");
            Wpx = p;
        }

        internal static IWebProxy GetProxyForType(ProxyKind type)
        {
            if (Wpx == null) return null;
            if (SharedState.Config == null) return null;
            if (type == ProxyKind.广告) { if (!SharedState.Config.M6) return null; return Wpx; }
            if (type == ProxyKind.公安附近) { if (!SharedState.Config.M7) return null; return Wpx; }
            if (type == ProxyKind.楼盘) { if (!SharedState.Config.M8) return null; return Wpx; }
            if (type == ProxyKind.房源) { if (!SharedState.Config.M9) return null; return Wpx; }
            return null;
        }

        /// <summary>Other name of Initialize.</summary>
        internal static void Ini(ScanModel r) => Initialize(r);
    }
}
