/*
 * Replaces the page title, keywords and description inside an HTML string with values taken from a
 * ScanModel. Configure stores those values in static properties, and ApplyMetaTags reads them, so
 * every call after one Configure shares the same settings. Configure must run before
 * ApplyMetaTags; until it does, Enabled stays false and pages pass through as they are.
 */
using DwrUtility;
using Tool.Models;

// 替换页面 Head 标签的 Title Keywords Description

namespace Tool.Common
{
    internal class MetaTagInjector
    {
        private static bool Enabled { get; set; }
        private static string Title { get; set; }
        private static string Keywords { get; set; }
        private static string Description { get; set; }

        /// <summary>另名：A / B（替换TKD）</summary>
        internal static void A(ScanModel m) => Configure(m);

        internal static string B(string s) => ApplyMetaTags(s);

        /// <summary>
        /// All values are reset first. Each of title, keywords and description is set only when
        /// non-blank, and E24 stores it Unicode-escaped. Enabled can be true with all three left
        /// null, which then changes nothing.
        /// </summary>
        internal static void Configure(ScanModel m)
        {
            Enabled = false;
            Description = null;
            Keywords = null;
            Title = null;

            // A null model returns here before the A19 check, so Enabled stays false.
            if (m == null)
            {
                return;
            }

            if (!AppGlobals.A19)
            {
                return;
            }

            if (!m.E20)
            {
                return;
            }

            // This catches only the case where all three are null. Blank strings pass it and are
            // skipped below. For example, E21 set to " " with the other two null gives Enabled
            // true and no tag changes.
            if (m.E21 == null && m.E22 == null && m.E23 == null)
            {
                return;
            }

            if (!m.E21.IsWhiteSpace())
            {
                Title = m.E24 ? StringExtensions2.ToUnicodeEscaped(m.E21) : m.E21;
            }

            if (!m.E22.IsWhiteSpace())
            {
                Keywords = m.E24 ? StringExtensions2.ToUnicodeEscaped(m.E22) : m.E22;
            }

            if (!m.E23.IsWhiteSpace())
            {
                Description = m.E24 ? StringExtensions2.ToUnicodeEscaped(m.E23) : m.E23;
            }

            Enabled = true;
        }
        internal static string ApplyMetaTags(string s)
        {
            // Blank input is returned before the Enabled check.
            if (s.IsWhiteSpace())
            {
                return s;
            }

            if (!Enabled)
            {
                return s;
            }

            // The tags are set in a fixed order, each call working on the result of the one
            // before. A null value leaves that tag of the page untouched.
            if (Title != null)
            {
                s = s.SetHtmlTitle(Title);
            }

            if (Keywords != null)
            {
                s = s.SetHtmlKeywords(Keywords);
            }

            if (Description != null)
            {
                s = s.SetHtmlDescription(Description);
            }

            return s;
        }
    }
}
