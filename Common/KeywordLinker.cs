/*
 * Keeps two static configuration stages that are filled from a ScanModel and read later by the
 * rewrite calls. KeywordLinker turns a newline-separated keyword list into keyword-to-text pairs
 * when AppGlobals.A19 and m.R7 are set. ReplaceKeywords then rewrites only the text segments that
 * TextSegmentTransformer hands back for the five RegexLibrary patterns. SettingsLoader resets one
 * NodeSettings and two ResourceOptions objects, then fills them from the model, or from fixed
 * values when AppState.CurrentDateEntry is DateEntry.E. Load or Initialize must run before the
 * readers, because both classes keep only static state that those methods set.
 */
namespace Tool.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Tool.Models;
    using DwrUtility;

    internal class KeywordLinker
    {
        #region 全局变量

        /// <summary>
        /// Null means keyword linking is off. Load sets it to null first and assigns it only after
        /// every check passes, so a failed reload turns the feature off instead of keeping pairs
        /// from an earlier scan.
        /// </summary>
        static List<KeywordReplacement> Replacements { get; set; }

        static List<Regex> Regs { get; set; }

        /// <summary>另名：A / B（关键词加链接）</summary>
        internal static void A(ScanModel m) => Load(m);

        internal static string B(string s) => ReplaceKeywords(s);

        #endregion

        #region 初始化

        internal static void Load(ScanModel m)
        {
            Replacements = null;

            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            if (!m.R7)
            {
                return;
            }

            // The list is split on CR and LF with empty lines dropped, then trimmed, deduplicated
            // and sorted shortest first. For example, "seo tools\r\n\r\n seo " gives ["seo", "seo
            // tools"]. ReplaceKeywords applies pairs in this order, so shorter keywords are
            // replaced before longer ones that contain them.
            List<string> l = m.R8.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Distinct().OrderBy(p => p.Length).ToList();
            if (l.Count == 0)
            {
                return;
            }

            Replacements = l.Select(p => new KeywordReplacement
            {
                A = p,
                B = string.Format(string.Format(TextCatalog.LookupText02, m.R9), p)
            }).ToList();

            // Regs is assigned on the same path that sets Replacements, so whenever Replacements
            // is non-null the pattern list is set too.
            Regs = new List<Regex>
            {
                RegexLibrary.FirstRegex,
                RegexLibrary.SecondRegex,
                RegexLibrary.ThirdRegex,
                RegexLibrary.FourthRegex,
                RegexLibrary.FifthRegex
            };
        }

        #endregion

        #region 接口方法

        internal static string ReplaceKeywords(string s)
        {
            if (Replacements == null)
            {
                return s;
            }

            var l = new List<KeywordReplacement>();

            foreach (var item in Replacements)
            {
                // The pre-filter uses a case-insensitive search, but the later string.Replace is
                // ordinal and case-sensitive. A keyword found only in a different case passes this
                // filter yet is left unchanged.
                if (s.IndexOf(item.A, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    l.Add(item);
                }
            }

            // Only the segments passed to the callback are rewritten. Each segment gets every
            // pre-filtered pair applied in turn, so text produced by one replacement can be
            // matched by a later keyword.
            return TextSegmentTransformer.TransformTextSegments(s, Regs, v =>
            {
                foreach (var item in l)
                {
                    v = v.Replace(item.A, item.B);
                }

                return v;
            });
        }

        #endregion
    }

    internal class SettingsLoader
    {
        #region 全局变量

        static NodeSettings Settings { get; set; }

        internal static ResourceOptions ResourceFlags { get; set; }

        internal static ResourceOptions OutputOptions { get; set; }

        /// <summary>另名：Int / C / G</summary>
        internal static void Int(ScanModel m) => Initialize(m);

        internal static ResourceOptions C => ResourceFlags;

        internal static NodeSettings G => Settings;

        /// <summary>网页中 style 的资源开关</summary>
        internal static ResourceOptions B => ResourceFlags;

        #endregion

        #region 完整文档

        /// <summary>
        /// Fresh settings objects are allocated before any check, so every early return leaves
        /// default NodeSettings and ResourceOptions instead of values from an earlier call.
        /// </summary>
        internal static void Initialize(ScanModel m)
        {
            Settings = new NodeSettings();
            ResourceFlags = new ResourceOptions();
            OutputOptions = new ResourceOptions();
            if (m == null)
            {
                return;
            }

            // Work continues only when all of these hold: AppGlobals.A10 equals
            // IntValues.ValueEight, A15 is false, and the compared substrings of an A8 entry and
            // of an Id from the ordered A9 list are equal. In any other case the method returns
            // with defaults.
            if (Tool.Models.AppGlobals.A10 == IntValues.ValueEight)
            {
                if (Tool.Models.AppGlobals.A15)
                {
                    return;
                }

                string[] sss = Tool.Models.AppGlobals.A8;
                var list = Tool.Models.AppGlobals.A9.OrderBy(p => p.Id.ToSqlGui()).ToList();
                if (!(sss[IntValues.ValueTwo + IntValues.ValueThree].Substring(IntValues.ValueSeven, IntValues.ValueEight)
                    == list[IntValues.ValueTwo].Id.ToString().Substring(IntValues.ValueTen, IntValues.ValueEight)))
                {
                    return;
                }
            }
            else
            {
                return;
            }
            

            // For DateEntry.E the model's values are ignored: A0 is zero, A1 copies
            // AppState.IsActive, A6 is true and the other flags are false.
            if (AppState.CurrentDateEntry == DateEntry.E)
            {
                Settings.A0 = 0;
                Settings.A1 = AppState.IsActive;
                Settings.A2 = false;
                Settings.A3 = false;
                Settings.A4 = false;
                Settings.A5 = false;
                Settings.A6 = true;
            }
            else
            {
                Settings.A0 = m.J1;
                Settings.A1 = m.J3;
                Settings.A2 = m.J4;
                Settings.A3 = m.J5;
                Settings.A4 = m.J6;
                Settings.A5 = m.J7;
                Settings.A6 = m.J8;
            }

            // Only A1, A2 and A4 reach ResourceFlags, as BgImg, Link and Font. OutputOptions keeps
            // the defaults set above.
            ResourceFlags.BgImg = Settings.A1;
            ResourceFlags.Link = Settings.A2;
            ResourceFlags.Font = Settings.A4;
        }

        #endregion

        #region 公开变量

        internal static NodeSettings CurrentSettings
        {
            get
            {
                return Settings;
            }
        }

        #endregion
    }
}
