/*
 * With a chance set by Probability, picks one random phrase from a file, spreads it InsertCount
 * times through the page text and adds it to the page title. Load, also reachable as A, resets all
 * static state. It enables injection only when AppGlobals.A19 holds and the file has at least one
 * non-blank line. InjectPhrase, also reachable as B, reads that shared state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DwrUtility;
using DwrUtility.Randoms;
using Tool.Models;

namespace Tool.Common
{
    internal class PhraseInjector
    {
        private static bool Enabled { get; set; }
        private static List<string> Phrases { get; set; }
        private static int Probability { get; set; }
        private static int InsertCount { get; set; }
        private static List<Regex> Regs { get; set; }

        /// <summary>另名：A / B</summary>
        internal static void A(ScanModel m) => Load(m);

        internal static string B(string s) => InjectPhrase(s);

        internal static void Load(ScanModel m)
        {
            Enabled = false;
            Phrases = null;
            InsertCount = Probability = 0;
            Regs = null;

            if (!AppGlobals.A19)
            {
                return;
            }

            if (m.D30.IsWhiteSpace() || !File.Exists(m.D30))
            {
                return;
            }

            var list = File.ReadAllLines(m.D30, Encoding.UTF8).Where(p => !p.IsWhiteSpace()).Select(p => p.Trim()).ToList();
            if (list.Count == 0)
            {
                return;
            }

            Enabled = true;
            Phrases = list;
            // D31 and D32 are stored without range checks. A count of zero or less makes
            // InsertKeyEvery return the text unchanged, yet the title is still rewritten.
            Probability = m.D31;
            InsertCount = m.D32;

            Regs = new List<Regex> { RegexLibrary.FirstRegex, RegexLibrary.SecondRegex, RegexLibrary.ThirdRegex, RegexLibrary.FourthRegex, RegexLibrary.FifthRegex };
        }

        internal static string InjectPhrase(string s)
        {
            if (!Enabled)
            {
                return s;
            }

            if (s.IsWhiteSpace())
            {
                return s;
            }

            // A random draw from NewValue(1, 11, 1) is compared with Probability, and any draw
            // above it returns the page unchanged, so a lower Probability skips more pages.
            if (RandomHelper.NewValue(1, 11, 1) > Probability)
            {
                return s;
            }

            var random = Phrases.GetRandomRecord();

            s = TextSegmentTransformer.InsertKeyEvery(s, Regs, random, InsertCount);

            // The new title comes from the PathText06 format, with the phrase as argument 0 and
            // the old title as argument 1.
            var title = s.GetHtmlTitle();
            s = s.SetHtmlTitle(string.Format(PathTextCache.PathText06, random, title));
            return s;
        }
    }
}
