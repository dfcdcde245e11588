// Stand-in for the HtmlAgilityPack.CssSelectors package (not served): QuerySelector/QuerySelectorAll on HtmlAgilityPack's nodes, with a small CSS selector engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HtmlAgilityPack
{
    /// <summary>
    /// CSS selectors on HtmlAgilityPack. Supported: type and *, #id, .class, [attr], [attr=v],
    /// [attr~=v], [attr|=v], [attr^=v], [attr$=v], [attr*=v], compounds of these, the descendant
    /// (space), child (&gt;), next-sibling (+) and later-sibling (~) combinators, and comma lists.
    /// Anything else (pseudo-classes, namespaces) throws an ArgumentException.
    /// </summary>
    public static class CssSelectorExtensions
    {
        /// <summary>Elements of the document matching the selector, in document order.</summary>
        public static IList<HtmlNode> QuerySelectorAll(this HtmlDocument doc, string selector)
        {
            return doc.DocumentNode.QuerySelectorAll(selector);
        }

        /// <summary>The first element of the document matching the selector, or null.</summary>
        public static HtmlNode QuerySelector(this HtmlDocument doc, string selector)
        {
            return doc.DocumentNode.QuerySelector(selector);
        }

        /// <summary>Elements below the node matching the selector, in document order.</summary>
        public static IList<HtmlNode> QuerySelectorAll(this HtmlNode node, string selector)
        {
            var group = SelectorParser.Parse(selector);
            return node.Descendants().Where(n => n.NodeType == HtmlNodeType.Element && group.Any(s => s.Matches(n))).ToList();
        }

        /// <summary>The first element below the node matching the selector, or null.</summary>
        public static HtmlNode QuerySelector(this HtmlNode node, string selector)
        {
            var group = SelectorParser.Parse(selector);
            return node.Descendants().FirstOrDefault(n => n.NodeType == HtmlNodeType.Element && group.Any(s => s.Matches(n)));
        }

        /// <summary>Compounds joined by combinators, matched from the right.</summary>
        private sealed class ComplexSelector
        {
            internal readonly List<Compound> Parts = new List<Compound>();

            /// <summary>Combinators[k] stands between Parts[k] and Parts[k + 1].</summary>
            internal readonly List<char> Combinators = new List<char>();

            internal bool Matches(HtmlNode n)
            {
                return Match(n, Parts.Count - 1);
            }

            private bool Match(HtmlNode n, int k)
            {
                if (!Parts[k].Matches(n)) return false;
                if (k == 0) return true;
                switch (Combinators[k - 1])
                {
                    case '>':
                        var parent = Parent(n);
                        return parent != null && Match(parent, k - 1);
                    case '+':
                        var prev = Previous(n);
                        return prev != null && Match(prev, k - 1);
                    case '~':
                        for (var s = Previous(n); s != null; s = Previous(s))
                            if (Match(s, k - 1)) return true;
                        return false;
                    default:
                        for (var p = Parent(n); p != null; p = Parent(p))
                            if (Match(p, k - 1)) return true;
                        return false;
                }
            }

            private static HtmlNode Parent(HtmlNode n)
            {
                var p = n.ParentNode;
                return p != null && p.NodeType == HtmlNodeType.Element ? p : null;
            }

            private static HtmlNode Previous(HtmlNode n)
            {
                var s = n.PreviousSibling;
                while (s != null && s.NodeType != HtmlNodeType.Element) s = s.PreviousSibling;
                return s;
            }
        }

        /// <summary>A type (null for any) and the tests on one element.</summary>
        private sealed class Compound
        {
            internal string Tag;
            internal readonly List<Func<HtmlNode, bool>> Tests = new List<Func<HtmlNode, bool>>();

            internal bool Matches(HtmlNode n)
            {
                return (Tag == null || string.Equals(n.Name, Tag, StringComparison.OrdinalIgnoreCase)) && Tests.All(t => t(n));
            }
        }

        private sealed class SelectorParser
        {
            private readonly string _s;
            private int _i;

            private SelectorParser(string s)
            {
                _s = s ?? "";
            }

            private bool End => _i >= _s.Length;

            private char Peek => End ? '\0' : _s[_i];

            internal static List<ComplexSelector> Parse(string selector)
            {
                var p = new SelectorParser(selector);
                var list = new List<ComplexSelector> { p.ParseComplex() };
                while (p.Peek == ',')
                {
                    p._i++;
                    list.Add(p.ParseComplex());
                }
                if (!p.End) throw p.Unsupported();
                return list;
            }

            private ComplexSelector ParseComplex()
            {
                SkipWs();
                var c = new ComplexSelector();
                c.Parts.Add(ParseCompound());
                while (true)
                {
                    var ws = SkipWs();
                    if (End || Peek == ',') return c;
                    var comb = ' ';
                    if (Peek == '>' || Peek == '+' || Peek == '~')
                    {
                        comb = _s[_i++];
                        SkipWs();
                    }
                    else if (!ws)
                    {
                        throw Unsupported();
                    }
                    c.Combinators.Add(comb);
                    c.Parts.Add(ParseCompound());
                }
            }

            private Compound ParseCompound()
            {
                var c = new Compound();
                var start = _i;
                if (Peek == '*') _i++;
                else if (IsNameChar(Peek)) c.Tag = ReadName();
                while (!End)
                {
                    if (Peek == '#')
                    {
                        _i++;
                        var id = ReadName();
                        c.Tests.Add(n => n.GetAttributeValue("id", null) == id);
                    }
                    else if (Peek == '.')
                    {
                        _i++;
                        var cls = ReadName();
                        c.Tests.Add(n => Words(n.GetAttributeValue("class", null)).Contains(cls));
                    }
                    else if (Peek == '[')
                    {
                        _i++;
                        c.Tests.Add(ReadAttribute());
                    }
                    else break;
                }
                if (_i == start) throw Unsupported();
                return c;
            }

            private Func<HtmlNode, bool> ReadAttribute()
            {
                SkipWs();
                var name = ReadName();
                SkipWs();
                if (Peek == ']')
                {
                    _i++;
                    return n => n.Attributes[name] != null;
                }
                var op = "=";
                if ("~|^$*".IndexOf(Peek) >= 0) op = _s[_i++] + "=";
                if (Peek != '=') throw Unsupported();
                _i++;
                SkipWs();
                string value;
                if (Peek == '"' || Peek == '\'')
                {
                    var q = _s[_i++];
                    var close = _s.IndexOf(q, _i);
                    if (close < 0) throw Unsupported();
                    value = _s.Substring(_i, close - _i);
                    _i = close + 1;
                }
                else value = ReadName();
                SkipWs();
                if (Peek != ']') throw Unsupported();
                _i++;
                Func<string, bool> test;
                switch (op)
                {
                    case "~=": test = v => Words(v).Contains(value); break;
                    case "|=": test = v => v == value || v.StartsWith(value + "-", StringComparison.Ordinal); break;
                    case "^=": test = v => value.Length > 0 && v.StartsWith(value, StringComparison.Ordinal); break;
                    case "$=": test = v => value.Length > 0 && v.EndsWith(value, StringComparison.Ordinal); break;
                    case "*=": test = v => value.Length > 0 && v.IndexOf(value, StringComparison.Ordinal) >= 0; break;
                    default: test = v => v == value; break;
                }
                return n =>
                {
                    var a = n.Attributes[name];
                    return a != null && test(a.Value ?? "");
                };
            }

            private static string[] Words(string s)
            {
                return (s ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            }

            private static bool IsNameChar(char c)
            {
                return char.IsLetterOrDigit(c) || c == '-' || c == '_' || c > 127;
            }

            private string ReadName()
            {
                var start = _i;
                while (!End && IsNameChar(_s[_i])) _i++;
                if (_i == start) throw Unsupported();
                return _s.Substring(start, _i - start);
            }

            private bool SkipWs()
            {
                var start = _i;
                while (!End && char.IsWhiteSpace(_s[_i])) _i++;
                return _i > start;
            }

            private ArgumentException Unsupported()
            {
                return new ArgumentException("Unsupported CSS selector at position " + _i + ": " + _s);
            }
        }
    }
}
