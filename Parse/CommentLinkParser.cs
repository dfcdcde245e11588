/*
 * Finds the comment nodes of a parsed HTML document and pulls script src and link href values out
 * of the comment text. GetComments walks the tree from the document node. Each extractor then runs
 * RegexScript or RegexLink over a comment's text, parses every match into a node with
 * HtmlAgilityPack and keeps the value of the first attribute with the wanted name.
 */
using DwrUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Tool.Common;

namespace Tool.Parse
{
    internal class CommentLinkParser
    {
        /// <summary>
        /// Both regexes are built once, with ComparerConstants.Sic options, and shared by every
        /// call.
        /// </summary>
        static readonly Regex RegexScript = new Regex(ParseConstants.ScriptTagPattern, ComparerConstants.Sic);
        static readonly Regex RegexLink = new Regex(ParseConstants.LinkTagPattern, ComparerConstants.Sic);

        internal static List<HtmlAgilityPack.HtmlNode> GetComments(HtmlAgilityPack.HtmlDocument doc)
        {
            List<HtmlAgilityPack.HtmlNode> comments = new List<HtmlAgilityPack.HtmlNode>();
            // The list is passed by ref so that every level of the recursion appends to the same
            // list. A node is added before its children are visited, so comments come out in
            // document order.
            GetChildComments(doc.DocumentNode, ref comments);
            return comments;
        }

        /// <summary>
        /// 获取当前节点及其所有子节点中的注释
        /// </summary>
        /// <param name="node"></param>
        /// <param name="comments"></param>
        private static void GetChildComments(HtmlAgilityPack.HtmlNode node, ref List<HtmlAgilityPack.HtmlNode> comments)
        {
            if (node.NodeType == HtmlAgilityPack.HtmlNodeType.Comment)
            {
                comments.Add(node);
            }
            foreach (var child in node.ChildNodes)
            {
                // The recursion goes one level deeper for each level of nesting in the tree.
                GetChildComments(child, ref comments);
            }
        }

        internal static List<string> GetCommentScriptSrc(string text)
        {
            List<string> ss = new List<string>();
            foreach (Match item in RegexScript.Matches(text))
            {
                string mi = item.Value;
                // Any exception thrown while parsing a match, for example on malformed markup, is
                // swallowed. That match yields nothing, and the remaining matches are still
                // processed.
                try
                {
                    var att = HtmlAgilityPack.HtmlNode.CreateNode(mi).Attributes.FirstOrDefault(attr => attr.Name == HtmlNames.SrcAttribute);
                    // A match without a src attribute is skipped. A present but empty src value is
                    // still added.
                    if (att is null)
                    {
                        continue;
                    }
                    ss.Add(att.Value);
                }
                catch (Exception)
                {
                }
            }
            return ss;
        }
        internal static List<string> GetCommentLinkHref(string text)
        {
            List<string> ss = new List<string>();
            foreach (Match item in RegexLink.Matches(text))
            {
                string mi = item.Value;
                try
                {
                    // Same rule as the script case, but for HtmlNames.HrefAttribute.
                    var att = HtmlAgilityPack.HtmlNode.CreateNode(mi).Attributes.FirstOrDefault(attr => attr.Name == HtmlNames.HrefAttribute);
                    if (att is null)
                    {
                        continue;
                    }
                    ss.Add(att.Value);
                }
                catch (Exception)
                {
                }
            }
            return ss;
        }
    }
}
