/*
 * When G7 is set, removes every match of one fixed pattern from a string, ignoring case and in
 * single-line mode. Configure builds the regex into static state that RemovePattern reads, so
 * Configure must run first.
 */
using System.Text.RegularExpressions;
using Tool.Models;

namespace Tool.Common
{
    internal class PatternFilter
    {
        private static bool Enabled { get; set; }
        private static Regex Reg { get; set; }

        /// <summary>另名：A / B（删除代码）</summary>
        internal static void A(ScanModel m) => Configure(m);

        internal static string B(string s) => RemovePattern(s);

        /// <summary>
        /// Resets first, so the pattern is removed only when G7 is set for this run.
        /// </summary>
        internal static void Configure(ScanModel m)
        {
            Enabled = false;
            Reg = null;

            if (!AppGlobals.A19)
            {
                return;
            }

            if (!m.G7)
            {
                return;
            }

            // A new regex is built on each Configure call.
            Reg = new Regex(TextCatalog.LookupText13, ComparerConstants.IgnoreCaseSingleLineOptions);

            Enabled = true;
        }
        internal static string RemovePattern(string s)
        {
            if (!Enabled)
            {
                return s;
            }

            // Enabled is set only after Reg, so Reg is never null here. A null s throws, because
            // Regex.Replace rejects null input.
            return Reg.Replace(s, "");
        }
    }
}
