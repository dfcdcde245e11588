/*
 * Strips matches of up to three regular expressions from strings; every pattern is built with the
 * ignore-case single-line options. Configure, also reachable as A, clears the Active and Secondary
 * flags and builds the patterns only when AppGlobals.A19 and md.K2 both hold. Each Remove method
 * returns its input unchanged while Active is false. The alias members read the same state:
 * IsNormalizing mirrors Active, Normalize applies the third pattern and Canonicalize the first.
 */
using System.Text.RegularExpressions;
using Tool.Models;
using DwrUtility;
using DwrUtility.Maths;

namespace Tool.Common
{
    internal class PatternStripper
    {
        private static bool Active { get; set; }
        private static bool Secondary { get; set; } = false;

        private static Regex FirstPattern { get; set; }
        private static Regex SecondPattern { get; set; }
        private static Regex ThirdPattern { get; set; }

        internal static void Configure(ScanModel md)
        {
            // Only the flags are reset here; regexes built by an earlier call stay assigned but
            // have no effect while Active is false.
            Secondary = Active = false;
            if (!AppGlobals.A19)
            {
                return;
            }

            if (!md.K2)
            {
                return;
            }

            FirstPattern = new Regex(PathTextCache.PathText19, ComparerConstants.IgnoreCaseSingleLineOptions);
            SecondPattern = new Regex(PathTextCache.PathText20, ComparerConstants.IgnoreCaseSingleLineOptions);


            // K2 is known to be true at this point, so Active becomes true; Secondary takes K3 and
            // is exposed through IsSecondary.
            Active = md.K2;
            Secondary = md.K3;

            // K4 chooses which of two pattern texts becomes the third pattern.
            if (md.K4)
            {
                ThirdPattern = new Regex(PathTextCache.PathText23, ComparerConstants.IgnoreCaseSingleLineOptions);
            }
            else
            {
                ThirdPattern = new Regex(PathTextCache.PathText24, ComparerConstants.IgnoreCaseSingleLineOptions);
            }
        }
        internal static string RemoveFirstPattern(string u)
        {
            if (!Active)
            {
                return u;
            }
            return FirstPattern.Replace(u, "");
        }
        internal static string RemoveSecondPattern(string u)
        {
            if (!Active)
            {
                return u;
            }
            return SecondPattern.Replace(u, "");
        }
        internal static string RemoveThirdPattern(string u)
        {
            if (!Active)
            {
                return u;
            }
            return ThirdPattern.Replace(u, "");
        }
        internal static bool IsActive => Active;
        internal static bool IsSecondary => Secondary;

        // 另名：A / IsNormalizing / Normalize / Canonicalize（archive配置）
        internal static void A(ScanModel md) => Configure(md);
        internal static bool IsNormalizing => Active;
        internal static string Normalize(string u) => RemoveThirdPattern(u);
        internal static string Canonicalize(string u) => RemoveFirstPattern(u);
    }
}
