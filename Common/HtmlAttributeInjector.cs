/*
 * Adds configured attributes to the img elements of a parsed HTML document. Configure, also
 * reachable as A, must run first, because it builds the attribute list from the ScanModel flags.
 * AddAttributesToNodes, also reachable as B, does nothing while that list is null or empty.
 */
using System.Collections.Generic;
using HtmlAgilityPack;
using DwrUtility;
using Tool.Models;

namespace Tool.Common
{
    internal class HtmlAttributeInjector
    {
        private static List<KeyValue> Attributes { get; set; }

        /// <summary>另名：A / B（标签添加属性：图片）</summary>
        internal static void A(ScanModel m) => Configure(m);

        internal static void B(ref HtmlDocument doc) => AddAttributesToNodes(ref doc);

        internal static void Configure(ScanModel m)
        {
            // Cleared before any check, so each early return below turns injection off rather than
            // keeping a list from an earlier call.
            Attributes = null;

            if (!AppGlobals.A19)
            {
                return;
            }

            if (!m.R10)
            {
                return;
            }

            if (!m.R11 && !m.R12 && !m.R13)
            {
                return;
            }

            // R10 must be set along with at least one of these flags. R11 adds a loading attribute
            // with the lazy value, R12 adds an empty alt and R13 adds an empty title.
            Attributes = new List<KeyValue>();
            if (m.R11)
            {
                Attributes.Add(new KeyValue(MarkupTexts.LoadingAttribute, MarkupTexts.LazyValue));
            }

            if (m.R12)
            {
                Attributes.Add(new KeyValue(MarkupTexts.AltAttribute, ""));
            }

            if (m.R13)
            {
                Attributes.Add(new KeyValue(MarkupTexts.TitleAttribute, ""));
            }
        }
        internal static void AddAttributesToNodes(ref HtmlDocument doc)
        {
            if (Attributes == null || Attributes.Count == 0)
            {
                return;
            }

            var imgs = doc.QuerySelectorAll(MarkupTexts.ImgTag);

            foreach (var kv in Attributes)
            {
                foreach (var img in imgs)
                {
                    // Existing attributes are never overwritten; only images lacking the key
                    // receive it, so an img that already has alt="photo" keeps that text.
                    var att = img.Attributes[kv.Key];

                    if (att == null)
                    {
                        img.Attributes.Add(kv.Key, kv.Value);
                    }
                }
            }
        }
    }
}
