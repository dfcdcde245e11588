/*
 * Finds the terms in a text that contain any of a rule's keywords, widening each keyword hit
 * outward to the nearest boundary characters. ExtractTerms, also reachable as A, returns null
 * unless a gate on AppGlobals values and the machine key passes. ExtractTermsFromLines splits the
 * text into lines and calls FindTerms, which looks for every keyword in a line. ReadTerm widens
 * each hit into the full term. The collected terms are deduplicated case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DwrUtility;
using Tool.Models;

namespace Tool.Common
{
    internal class TermExtractor
    {
        /// <summary>另名：A</summary>
        internal static List<string> A(string text, LinkTermRule model, ElementKind element) => ExtractTerms(text, model, element);

        /// <summary>
        /// Entity texts that let ReadTerm stop a Line term at an encoded quote, ampersand or
        /// apostrophe.
        /// </summary>
        private static readonly List<char[]> TerminatorChars = new List<char[]> { MarkupTexts.QuotEntity.ToCharArray(), MarkupTexts.AmpEntity.ToCharArray(), MarkupTexts.AposEntity.ToCharArray() };

        private static HashSet<char> _boundaryChars { get; set; }
        /// <summary>
        /// Built on first use from CrawlTexts.WordBoundaryChars and cached; repeated characters in
        /// that text collapse into one entry of the set.
        /// </summary>
        private static HashSet<char> BoundaryChars
        {
            get
            {
                if (_boundaryChars != null)
                {
                    return _boundaryChars;
                }

                HashSet<char> cs = new HashSet<char>();
                foreach (var c in CrawlTexts.WordBoundaryChars.ToCharArray())
                {
                    cs.Add(c);
                }

                _boundaryChars = cs;
                return _boundaryChars;
            }
        }

        internal static List<string> ExtractTerms(string text, LinkTermRule model, ElementKind element)
        {
            // A null text or a rule without a keyword list yields null rather than an empty list.
            if (text == null)
            {
                return null;
            }

            if (model?.List == null)
            {
                return null;
            }

            // Extraction continues only when A10 equals IntValues.ValueEight, A15 is false, and a
            // substring of B matches one character of the MD5 text of
            // DeviceFingerprint.MachineKey. B is read from the A9 record at position ValueSeven
            // after ordering A9 by ToSqlGui(Id). Every other case returns null.
            if (AppGlobals.A10 == IntValues.ValueEight)
            {
                if (AppGlobals.A15)
                {
                    return null;
                }

                var chars = StringExtensions2.ToMd5Hash(DeviceFingerprint.MachineKey).ToArray();

                bool b = AppGlobals.A9.OrderBy(p => StringExtensions2.ToSqlGui(p.Id)).ToList()[IntValues.ValueSeven].B.Substring(IntValues.ValueEight, IntValues.ValueEight) == chars[IntValues.ValueThree].ToString();
                if (!b)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

            return ExtractTermsFromLines(text, model, element);
        }
        internal static List<string> ExtractTermsFromLines(string text, LinkTermRule model, ElementKind element)
        {
            // Splitting on both CR and LF with empty entries removed treats CRLF, LF and CR line
            // ends alike.
            var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var list = new List<string>();
            foreach (var line in lines)
            {
                var words = FindTerms(line, model.List, model.CheckBoundary, element);
                if (words == null || words.Count == 0)
                {
                    continue;
                }

                list.AddRange(words);
            }

            // Distinct with the ignore-case comparer keeps the first spelling seen, so "Shop"
            // followed by "shop" yields only "Shop".
            return list.Distinct(ComparerConstants.IgnoreCaseComparer).ToList();
        }
        /// <summary>
        /// When ai is true, each term must pass WebResourceHelper.IsLinkBoundaryValid; when false,
        /// every term ReadTerm returns is kept. A blank line gives null; any other line gives a
        /// list, which may be empty. The character array is created only on the first hit, so lines
        /// without any keyword skip the copy.
        /// </summary>
        private static List<string> FindTerms(string line, List<string> keywords, bool ai, ElementKind e)
        {
            if (line.IsWhiteSpace())
            {
                return null;
            }

            List<string> list = new List<string>();
            char[] charArray = null;
            foreach (var keyword in keywords)
            {
                int index = 0;
                int number;
                // ReadTerm sets index to one past the term's right boundary, so the search resumes
                // after the whole term. Each keyword is searched separately, so a term holding two
                // keywords is added twice until Distinct removes the copy.
                while ((number = line.IndexOf(keyword, index, StringComparison.OrdinalIgnoreCase)) > -1)
                {
                    if (charArray == null)
                    {
                        charArray = line.ToCharArray();
                    }

                    var text = ReadTerm(charArray, number, out index, out var lft, out var rit, e);
                    // When the left walk fails, the out index is still the hit position, so the
                    // search moves past the keyword. For example, a hit at 5 with a 3-character
                    // keyword resumes at 8. When the right walk fails, the index is already at the
                    // line end and the loop breaks.
                    if (text == null)
                    {
                        index = index + keyword.Length;
                        if (index >= line.Length)
                        {
                            break;
                        }

                        continue;
                    }

                    // For Color, a term enclosed in '(' and ')' is dropped and the search goes on
                    // from the index ReadTerm set.
                    if (e == Models.ElementKind.Color)
                    {
                        if (lft == '(' && rit == ')')
                        {
                            continue;
                        }
                    }

                    if (ai)
                    {
                        if (WebResourceHelper.IsLinkBoundaryValid(text, keyword, e))
                        {
                            // For X1, Hover and Color, a valid term whose right boundary is '(' is
                            // dropped; other kinds keep every valid term.
                            switch (e)
                            {
                                case Models.ElementKind.X1:
                                case Models.ElementKind.Hover:
                                case Models.ElementKind.Color:
                                    {
                                        if (rit != '(')
                                        {
                                            list.Add(text);
                                        }

                                        break;
                                    }
                                default:
                                    list.Add(text);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        list.Add(text);
                    }
                }
            }

            return list;
        }
        /// <summary>
        /// Walks left from b to the nearest boundary character and right from b to the next one,
        /// then joins both parts. It returns null when either walk reaches an end of the array
        /// without stopping. lft and rit receive the boundary characters found, or 0 when a walk
        /// stops for another reason. s ends one past the right stop, or at the array length when
        /// that walk fails. If b is 0, the left part is empty but not null.
        /// </summary>
        private static string ReadTerm(char[] a, int b, out int s, out char lft, out char rit, ElementKind e)
        {
            char d = lft = rit = (char)0;
            char c = '\0';
            s = b;
            List<char> list = new List<char>();
            for (int i = b - 1; i >= 0; i--)
            {
                var item = a[i];
                if (BoundaryChars.Contains(item))
                {
                    lft = item;
                    if (i - 1 < 0)
                    {
                        break;
                    }

                    d = a[i - 1];
                    break;
                }

                // For Line, a semicolon that ends one of the entity texts stops the left walk, so
                // the entity is not included in the term.
                if (e == ElementKind.Line)
                {
                    if (item == ';')
                    {
                        if (a.RightToLeftEqualChars(i, TerminatorChars))
                        {
                            break;
                        }
                    }
                }

                if (e == ElementKind.Weight)
                {
                    if (item == ' ')
                    {
                        break;
                    }

                    // For Weight, a comma stops the left walk only if a '.' lies further left
                    // before any boundary character.
                    if (item == ',')
                    {
                        bool f = false;
                        for (int j = i - 1; j > 0; j--)
                        {
                            if (BoundaryChars.Contains(a[j]))
                            {
                                break;
                            }

                            if (a[j] == '.')
                            {
                                f = true;
                                break;
                            }
                        }

                        if (f)
                        {
                            break;
                        }
                    }
                }

                list.Add(item);
                if (i == 0)
                {
                    return null;
                }
            }
            list.Reverse();
            var str1 = string.Join("", list);

            List<char> list2 = new List<char>();
            for (int i = b; i < a.Length; i++)
            {
                s = s + 1;

                var item = a[i];
                if (BoundaryChars.Contains(item))
                {
                    rit = item;
                    if (i - 1 < 0)
                    {
                        break;
                    }

                    // c becomes the term's last character, while d holds the character just
                    // outside the left boundary.
                    c = a[i - 1];
                    break;
                }

                if (e == ElementKind.Line)
                {
                    if (item == '&')
                    {
                        if (a.LeftToRightEqualChars(i, TerminatorChars))
                        {
                            break;
                        }
                    }
                }

                if (e == ElementKind.Weight)
                {
                    if (item == ' ')
                    {
                        break;
                    }
                }

                list2.Add(item);
                if (i == a.Length - 1)
                {
                    return null;
                }
            }
            var str2 = string.Join("", list2);

            var str = StringExtensions.ExtractFirstMatch(str1 + str2);

            // This trims only when the two boundaries are equal and the characters just inside and
            // outside them match. If ' is a boundary character, x'abcx' gives d = c = 'x', so the
            // trailing x is trimmed and abc remains.
            if (d == c)
            {
                if (lft == rit)
                {
                    str = str.TrimEnd(d);
                }
            }

            return str;
        }
    }
}
