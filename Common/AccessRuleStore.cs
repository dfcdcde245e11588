/*
 * Holds five static keyword rules, built from a ScanModel by ApplySettings and read back through
 * the Current* properties and their two-letter aliases. The five rules pair the ScanModel fields
 * C2 to C11 with the CrawlTexts link, script, style, image and file keyword lists. ApplySettings
 * first clears all five, so a null model or a failed gate leaves every getter returning null.
 * Rules are built only when AppGlobals.A10 equals IntValues.ValueEight, AppGlobals.A15 is false,
 * and a substring of one ordered A9 entry's B matches a substring of another entry's Id. Callers
 * must run ApplySettings before reading any rule.
 */
using System.Collections.Generic;
using System.Linq;
using DwrUtility;
using Newtonsoft.Json.Linq;
using Tool.Models;

namespace Tool.Common
{
    internal class AccessRuleStore
    {
        static LinkTermRule PrimaryRule { get; set; }
        static LinkTermRule SecondaryRule { get; set; }
        static LinkTermRule TertiaryRule { get; set; }
        static LinkTermRule QuaternaryRule { get; set; }
        static LinkTermRule QuinaryRule { get; set; }

        internal static void ApplySettings(ScanModel m)
        {
            QuinaryRule = null; QuaternaryRule = null; TertiaryRule = null; SecondaryRule = null; PrimaryRule = null;
            if (m == null) return;
            if (AppGlobals.A10 == IntValues.ValueEight)
            {
                if (AppGlobals.A15) return;
                // Sorting by p.Id.ToSqlGui() makes the indexed entries below independent of A9's
                // stored order.
                var lt = AppGlobals.A9.OrderBy(p => p.Id.ToSqlGui()).ToList();
                if (lt[IntValues.ValueTwo].B.Substring(IntValues.ValueSeven, IntValues.ValueEight) != lt[IntValues.ValueSeven].Id.ToString().Substring(IntValues.ValueSeven, IntValues.ValueEight)) return;
            }
            else return;
            // Each rule pairs a mode number and the user's text with a built-in keyword list;
            // CreateRule picks which list is used.
            PrimaryRule = CreateRule(m.C2, m.C3, CrawlTexts.LinkKeywords);
            SecondaryRule = CreateRule(m.C4, m.C5, CrawlTexts.ScriptKeywords);
            TertiaryRule = CreateRule(m.C6, m.C7, CrawlTexts.StyleKeywords);
            QuaternaryRule = CreateRule(m.C8, m.C9, CrawlTexts.ImageKeywords);
            QuinaryRule = CreateRule(m.C10, m.C11, CrawlTexts.FileKeywords);
        }

        internal static LinkTermRule CurrentPrimary => PrimaryRule;
        internal static LinkTermRule CurrentSecondary => SecondaryRule;
        internal static LinkTermRule CurrentTertiary => TertiaryRule;
        internal static LinkTermRule CurrentQuaternary => QuaternaryRule;
        internal static LinkTermRule CurrentQuinary => QuinaryRule;

        // 另名：Si 设置；Ga 超链接、Gb 脚本、Gc 样式、Gd 图片、Ge 文件
        internal static void Si(ScanModel m) => ApplySettings(m);
        internal static LinkTermRule Ga => PrimaryRule;
        internal static LinkTermRule Gb => SecondaryRule;
        internal static LinkTermRule Gc => TertiaryRule;
        internal static LinkTermRule Gd => QuaternaryRule;
        internal static LinkTermRule Ge => QuinaryRule;

        /// <summary>
        /// v &lt;= 0 gives no list. v == 1 uses the built-in default list with CheckBoundary set. v == 2 uses
        /// the user's pipe-separated text. Any other value gives no list.
        /// </summary>
        static LinkTermRule CreateRule(int v, string t, string def)
        {
            // Example: v = 1 with def "a|b" splits def on '|' and sets CheckBoundary; v = 2 splits
            // t instead without boundary checks; v = 3 reaches the last branch and gets no list.
            if (v <= 0)
                return new LinkTermRule() { CheckBoundary = false, List = null };
            else if (v == 1)
                return new LinkTermRule() { CheckBoundary = true, List = def.SplitNull('|') };
            else if (v == 2)
                return new LinkTermRule() { CheckBoundary = false, List = t.SplitNull('|') };
            else
                return new LinkTermRule() { CheckBoundary = false, List = null };
        }
    }
}
