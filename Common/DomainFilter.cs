/*
 * Builds case-insensitive regexes for host names, and StripDomains removes every match from a
 * text. Hosts come from the scanned URLs when P1 is set and from P2's lines, merged and
 * deduplicated ignoring case. BuildFilters resets R first. R stays null unless AppGlobals.A19 is
 * true and at least one host remains. In that case HasFilters reports false and StripDomains
 * returns its input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DwrUtility;
using Tool.Models;

namespace Tool.Common
{
    internal class DomainFilter
    {
        static List<Regex> R { get; set; }

        internal static void BuildFilters(ScanModel md, List<string> us)
        {
            R = null;
            if (!AppGlobals.A19) return;
            var wl = new List<string>();
            if (md.P1)
            {
                var hos = us.Select(p =>
                {
                    if (p.IsWhiteSpace()) return null;
                    var u = p.ToUri();
                    if (u == null) return null;
                    // A host h on a non-default port such as 8080 yields "h:8080"; on its scheme's
                    // default port it yields just "h".
                    if (u.IsDefaultPort) return u.Host;
                    return $"{u.Host}:{u.Port}";
                }).Where(p => !p.IsWhiteSpace()).ToList().Distinct(ComparerConstants.IgnoreCaseComparer).ToList();
                wl.AddRange(hos);
            }
            if (!md.P2.IsWhiteSpace())
            {
                var lt = md.P2.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => !p.IsWhiteSpace()).ToList();
                wl.AddRange(lt);
            }
            var lte = wl.Distinct(ComparerConstants.IgnoreCaseComparer).ToList();
            if (lte.Count == 0) return;
            // Each domain is matched as plain text: every regex character in it is escaped.
            var five = lte.Where(p => !p.IsWhiteSpace()).Select(p => Regex.Escape(p)).ToList(); if (five.Count == 0) return;
            var six = new List<Regex>();
            foreach (var six1 in five)
            {
                // The optional prefix matches plain and JSON-escaped forms of the http and https
                // schemes and a bare "//", so a scheme in front of the host is removed with it.
                var reu = new Regex(@"(https://|https:\\\/\\\/|https:\\\\\\/\\\\\\/|http://|http:\\\/\\\/|http:\\\\\\/\\\\\\/|//)?" + six1, ComparerConstants.IgnoreCaseSingleLineOptions);
                six.Add(reu);
            }
            R = six;
        }

        internal static string StripDomains(string s)
        {
            if (s.IsWhiteSpace()) return s;
            if (R == null || R.Count == 0) return s;
            // Regexes run in order, each on the output of the one before.
            foreach (var de in R)
            {
                s = de.Replace(s, "");
            }
            return s;
        }

        internal static bool HasFilters => R != null && R.Count > 0;

        // 另名：A / B / D（移除域名）
        internal static void A(ScanModel md, List<string> us) => BuildFilters(md, us);
        internal static string B(string s) => StripDomains(s);
        internal static bool D => HasFilters;
    }
}
