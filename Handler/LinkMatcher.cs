using DwrUtility;
using Tool.Common;
using Tool.Models;
using System.Collections.Generic;
using System.Linq;

namespace Tool.Handler
{
    internal class LinkMatcher
    {
        private bool IsEnabled { get; }

        private Dictionary<string, string> A8ObjectUrl { get; } = new();

        private Dictionary<string, EmbedElement> A10ObjectUrl { get; } = new();

        private Dictionary<string, CssFile> A9ObjectUrl { get; } = new();

        private Dictionary<string, PictureRecord> A11ObjectUrl { get; } = new();

        private Dictionary<string, DownloadFile> A15ObjectUrl { get; } = new();

        /// <summary>
        /// Matching is on only when the check below passes. Otherwise the dictionaries stay empty
        /// and MatchLink returns an empty list.
        /// </summary>
        internal LinkMatcher(SavedFileLookup dict)
        {
            A8ObjectUrl?.Clear();
            A10ObjectUrl?.Clear();
            A9ObjectUrl?.Clear();
            A11ObjectUrl?.Clear();
            A15ObjectUrl?.Clear();

            if (GlobalFlags.A10 == Limits.LimitOne && !GlobalFlags.IsOffline)
            {
                var hash = ProgressMessenger.ToMd(ClientIdentity.A).ToArray();
                // Sorting by Id fixes which item index Limits.W selects. The line below throws if
                // KeyItems has fewer than seven entries or that item's B is shorter than two
                // characters.
                var list = GlobalFlags.KeyItems.OrderBy(p => ProgressMessenger.ToSqlGui(p.Id)).ToList();

                if (list[Limits.W].B.Substring(Limits.LimitOne, Limits.LimitOne) == hash[Limits.U].ToString())
                {
                    IsEnabled = true;
                }
            }

            if (IsEnabled)
            {
                // The dictionaries are taken from SavedFileLookup by reference, not copied. A null
                // one leaves the empty dictionary in place.
                if (dict.A8ObjectUrl != null)
                {
                    A8ObjectUrl = dict.A8ObjectUrl;
                }

                if (dict.A10ObjectUrl != null)
                {
                    A10ObjectUrl = dict.A10ObjectUrl;
                }

                if (dict.A9ObjectUrl != null)
                {
                    A9ObjectUrl = dict.A9ObjectUrl;
                }

                if (dict.A11ObjectUrl != null)
                {
                    A11ObjectUrl = dict.A11ObjectUrl;
                }

                if (dict.A15ObjectUrl != null)
                {
                    A15ObjectUrl = dict.A15ObjectUrl;
                }
            }
        }

        /// <summary>
        /// Returns pairs of (href as written in the page, path relative to the page's own file).
        /// </summary>
        internal List<KeyValue> MatchLink(FileItem obj, LinkSet ml)
        {
            var fhl = new List<KeyValue>();
            if (!IsEnabled) return fhl;

            if (ml.Page.Count > 0)
            {
                // Longest hrefs come first. If the pairs are applied in order as text
                // replacements, a short href that is a prefix of a longer one cannot replace part
                // of it first.
                var page = ml.Page.OrderByDescending(p => p.PageHyperLink.Length).ToList();

                foreach (var item in page)
                {
                    var url = item.PageHyperLinkToUrl;

                    // Page targets are stored as one path string. The other kinds need both
                    // FilePath and FileName. A null url throws in TryGetValue.
                    if (A8ObjectUrl.TryGetValue(url, out var target))
                    {
                        var relative = ProgressMessenger.Trp(obj.FilePath + obj.FileName, target);

                        fhl.Add(new KeyValue(item.PageHyperLink, relative));
                    }
                }
            }

            if (ml.Script.Count > 0)
            {
                var script = ml.Script.OrderByDescending(p => p.ScriptHref.Length).ToList();

                foreach (var item in script)
                {
                    var url = item.ScriptUrl;

                    // Targets without a path or file name are skipped instead of producing a
                    // relative link from partial data.
                    if (A10ObjectUrl.TryGetValue(url, out var target) && target?.FilePath != null && target.FileName != null)
                    {
                        var relative = ProgressMessenger.Trp(obj.FilePath + obj.FileName, target.FilePath + target.FileName);

                        fhl.Add(new KeyValue(item.ScriptHref, relative));
                    }
                }
            }

            if (ml.Link.Count > 0)
            {
                var link = ml.Link.OrderByDescending(p => p.LinkHref.Length).ToList();

                foreach (var item in link)
                {
                    var url = item.LinkUrl;

                    if (A9ObjectUrl.TryGetValue(url, out var target) && target?.FilePath != null && target.FileName != null)
                    {
                        var relative = ProgressMessenger.Trp(obj.FilePath + obj.FileName, target.FilePath + target.FileName);

                        fhl.Add(new KeyValue(item.LinkHref, relative));
                    }
                }
            }

            if (ml.Picture.Count > 0)
            {
                var picture = ml.Picture.OrderByDescending(p => p.PictureHref.Length).ToList();

                foreach (var item in picture)
                {
                    var url = item.PictureUrl;

                    if (A11ObjectUrl.TryGetValue(url, out var target) && target?.FilePath != null && target.FileName != null)
                    {
                        var relative = ProgressMessenger.Trp(obj.FilePath + obj.FileName, target.FilePath + target.FileName);

                        fhl.Add(new KeyValue(item.PictureHref, relative));
                    }
                }
            }

            if (ml.File.Count > 0)
            {
                var file = ml.File.OrderByDescending(p => p.FileHref.Length).ToList();

                foreach (var item in file)
                {
                    var url = item.FileUrl;

                    if (A15ObjectUrl.TryGetValue(url, out var target) && target?.FilePath != null && target.FileName != null)
                    {
                        var relative = ProgressMessenger.Trp(obj.FilePath + obj.FileName, target.FilePath + target.FileName);

                        fhl.Add(new KeyValue(item.FileHref, relative));
                    }
                }
            }

            return fhl;
        }
    }
}
