// Stand-in for the maker's DwrUtility library (not served): the HTML text helpers its callers use (title, meta tags, text between tags).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace DwrUtility
{
    /// <summary>One run of text between two tags, handed to the callback of HandleHtmlText.</summary>
    public class HtmlTextModel
    {
        internal HtmlTextModel(int start, string oldValue)
        {
            Start = start;
            OldValue = oldValue;
        }

        internal int Start { get; }

        internal string NewValue { get; private set; }

        /// <summary>The text as it stands in the document.</summary>
        public string OldValue { get; }

        /// <summary>Text to write in place of OldValue.</summary>
        public void SetValue(string value)
        {
            NewValue = value;
        }
    }

    public static class HtmlTextExt
    {
        private static readonly Regex TitleReg = new Regex(@"(<title\b[^>]*>)(.*?)(</title\s*>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex HeadReg = new Regex(@"<head\b[^>]*>", RegexOptions.IgnoreCase);

        /// <summary>The text of the first title element, trimmed; empty when there is none.</summary>
        public static string GetHtmlTitle(this string html)
        {
            if (string.IsNullOrEmpty(html)) return "";
            var m = TitleReg.Match(html);
            return m.Success ? m.Groups[2].Value.Trim() : "";
        }

        /// <summary>Sets the text of the title element, adding one to head when it is missing.</summary>
        public static string SetHtmlTitle(this string html, string title)
        {
            if (string.IsNullOrEmpty(html)) return html;
            if (TitleReg.IsMatch(html))
            {
                return TitleReg.Replace(html, m => m.Groups[1].Value + title + m.Groups[3].Value, 1);
            }
            return AfterHead(html, "<title>" + title + "</title>");
        }

        public static string SetHtmlKeywords(this string html, string keywords)
        {
            return SetMeta(html, "keywords", keywords);
        }

        public static string SetHtmlDescription(this string html, string description)
        {
            return SetMeta(html, "description", description);
        }

        /// <summary>
        /// Collects the runs of text between tags (not inside comments, script or style), lets the
        /// callback set new values on them and returns the HTML with those values written in.
        /// </summary>
        public static string HandleHtmlText(this string html, Action<List<HtmlTextModel>> handle)
        {
            if (string.IsNullOrEmpty(html)) return html;
            var list = new List<HtmlTextModel>();
            int i = 0, textStart = 0;
            while (i < html.Length)
            {
                if (html[i] != '<' || i + 1 >= html.Length || !(char.IsLetter(html[i + 1]) || html[i + 1] == '/' || html[i + 1] == '!' || html[i + 1] == '?'))
                {
                    i++;
                    continue;
                }
                AddText(list, html, textStart, i);
                if (string.CompareOrdinal(html, i, "<!--", 0, 4) == 0)
                {
                    var end = html.IndexOf("-->", i + 4, StringComparison.Ordinal);
                    i = end < 0 ? html.Length : end + 3;
                }
                else
                {
                    var end = html.IndexOf('>', i + 1);
                    var tag = end < 0 ? html.Substring(i) : html.Substring(i, end - i + 1);
                    i = end < 0 ? html.Length : end + 1;
                    var raw = Regex.Match(tag, @"^<(script|style)\b", RegexOptions.IgnoreCase);
                    if (raw.Success)
                    {
                        var close = html.IndexOf("</" + raw.Groups[1].Value, i, StringComparison.OrdinalIgnoreCase);
                        i = close < 0 ? html.Length : close;
                    }
                }
                textStart = i;
            }
            AddText(list, html, textStart, html.Length);
            if (list.Count == 0) return html;

            handle(list);
            var sb = new StringBuilder();
            var pos = 0;
            foreach (var t in list)
            {
                sb.Append(html, pos, t.Start - pos).Append(t.NewValue ?? t.OldValue);
                pos = t.Start + t.OldValue.Length;
            }
            sb.Append(html, pos, html.Length - pos);
            return sb.ToString();
        }

        private static void AddText(List<HtmlTextModel> list, string html, int start, int end)
        {
            if (end <= start) return;
            var text = html.Substring(start, end - start);
            if (!string.IsNullOrWhiteSpace(text)) list.Add(new HtmlTextModel(start, text));
        }

        /// <summary>Sets the content of the meta tag with that name, adding the tag to head when it is missing.</summary>
        private static string SetMeta(string html, string name, string content)
        {
            if (string.IsNullOrEmpty(html)) return html;
            var tag = "<meta name=\"" + name + "\" content=\"" + (content ?? "").Replace("\"", "&quot;") + "\" />";
            var reg = new Regex(@"<meta\b[^>]*\sname\s*=\s*[""']?" + name + @"(?=[""'\s/>])[^>]*>", RegexOptions.IgnoreCase);
            return reg.IsMatch(html) ? reg.Replace(html, m => tag, 1) : AfterHead(html, tag);
        }

        private static string AfterHead(string html, string element)
        {
            var m = HeadReg.Match(html);
            return m.Success ? html.Insert(m.Index + m.Length, element) : html;
        }
    }
}
