using System.Collections.Generic;
using System.Linq;
using DwrUtility;
using Newtonsoft.Json.Linq;
using Tool.Models;

namespace Tool.Common
{
    internal class AccessRuleStore
    {
        static Alm PrimaryRule { get; set; }
        static Alm SecondaryRule { get; set; }
        static Alm TertiaryRule { get; set; }
        static Alm QuaternaryRule { get; set; }
        static Alm QuinaryRule { get; set; }

        /// <summary>
        /// Rebuilds all five rules on every call. Each is cleared first, so any early return leaves
        /// every rule null.
        /// </summary>
        internal static void ApplySettings(ScanModel m)
        {
            QuinaryRule = null; QuaternaryRule = null; TertiaryRule = null; SecondaryRule = null; PrimaryRule = null;
            if (m == null) return;
            // Rules are built only when the licence state equals ValueEight, A15 is false and the
            // stored text matches the ordered entry. Otherwise all five stay null.
            if (AppGlobals.A10 == IntValues.ValueEight)
            {
                if (AppGlobals.A15) return;
                var lt = AppGlobals.A9.OrderBy(p => p.Id.ToSqlGui()).ToList();
                if (lt[IntValues.ValueTwo].B.Substring(IntValues.ValueSeven, IntValues.ValueEight) != lt[IntValues.ValueSeven].Id.ToString().Substring(IntValues.ValueSeven, IntValues.ValueEight)) return;
            }
            else return;
            PrimaryRule = CreateRule(m.C2, m.C3, CrawlTexts.LinkKeywords);
            SecondaryRule = CreateRule(m.C4, m.C5, CrawlTexts.ScriptKeywords);
            TertiaryRule = CreateRule(m.C6, m.C7, CrawlTexts.StyleKeywords);
            QuaternaryRule = CreateRule(m.C8, m.C9, CrawlTexts.ImageKeywords);
            QuinaryRule = CreateRule(m.C10, m.C11, CrawlTexts.FileKeywords);
        }

        internal static Alm CurrentPrimary => PrimaryRule;
        internal static Alm CurrentSecondary => SecondaryRule;
        internal static Alm CurrentTertiary => TertiaryRule;
        internal static Alm CurrentQuaternary => QuaternaryRule;
        internal static Alm CurrentQuinary => QuinaryRule;

        // 另名：Si 设置；Ga 超链接、Gb 脚本、Gc 样式、Gd 图片、Ge 文件
        internal static void Si(ScanModel m) => ApplySettings(m);
        internal static Alm Ga => PrimaryRule;
        internal static Alm Gb => SecondaryRule;
        internal static Alm Gc => TertiaryRule;
        internal static Alm Gd => QuaternaryRule;
        internal static Alm Ge => QuinaryRule;

        /// <summary>
        /// v &lt;= 0 gives no list. v == 1 uses the built-in default list with CheckBoundary set. v == 2 uses
        /// the user's pipe-separated text. Any other value gives no list.
        /// </summary>
        static Alm CreateRule(int v, string t, string def)
        {
            if (v <= 0)
                return new Alm() { Ai = false, List = null };
            else if (v == 1)
                return new Alm() { Ai = true, List = def.SplitNull('|') };
            else if (v == 2)
                return new Alm() { Ai = false, List = t.SplitNull('|') };
            else
                return new Alm() { Ai = false, List = null };
        }
    }
}
