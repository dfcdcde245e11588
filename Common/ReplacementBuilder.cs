/*
 * Holds three static stages that are configured from a ScanModel; each falls back to pass-through
 * or default values when AppGlobals.A19 is false. ReplacementBuilder turns up to four optional
 * field groups into placeholder-to-text pairs, applied by plain string replacement. ScriptInjector
 * replaces the PathTextCache.PathText27 marker with a link built from a prefix and the page path.
 * It can skip pages whose file name is ResourceStrings.DecodedText05. UrlRewriteSettings holds six
 * mode numbers that the Try methods map to a replacement URL: 0 gives a substitute value, 1 keeps
 * the given URL or gives "/", and any other mode returns false.
 */
namespace Tool.Common
{
    using System;
    using System.Collections.Generic;
    using Tool.Models;
    using DwrUtility;

    internal class ReplacementBuilder
    {
        #region 全局变量

        static List<KeyValue> Replacements { get; set; }

        /// <summary>另名：A / B（插入自定义代码）</summary>
        internal static void A(ScanModel m) => BuildReplacements(m);

        internal static string B(string s) => ApplyReplacements(s);

        #endregion

        #region 初始化

        internal static void BuildReplacements(ScanModel m)
        {
            // Null means there is nothing to apply. It is assigned only when at least one pair was
            // built, so an enabled feature with every field blank still passes text through.
            Replacements = null;
            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            if (!m.E30)
            {
                return;
            }

            var list = new List<KeyValue>();

            // A pair is added when either of its two fields has text. The blank field is still
            // formatted in, so PathText32 always receives both values.
            if (!m.E31.IsWhiteSpace() || !m.E32.IsWhiteSpace())
            {
                list.Add(new KeyValue(PathTextCache.PathText31, string.Format(PathTextCache.PathText32, m.E31, m.E32)));
            }

            if (!m.E33.IsWhiteSpace() || !m.E34.IsWhiteSpace())
            {
                list.Add(new KeyValue(PathTextCache.PathText33, string.Format(PathTextCache.PathText34, m.E33, m.E34)));
            }

            if (!m.E35.IsWhiteSpace())
            {
                list.Add(new KeyValue(PathTextCache.PathText35, string.Format(PathTextCache.PathText36, m.E35)));
            }

            if (!m.E36.IsWhiteSpace() || !m.E37.IsWhiteSpace())
            {
                list.Add(new KeyValue(PathTextCache.PathText37, string.Format(PathTextCache.PathText38, m.E36, m.E37)));
            }

            if (list.Count > 0)
            {
                Replacements = list;
            }
        }

        #endregion

        #region 完整文档

        internal static string ApplyReplacements(string s)
        {
            if (Replacements == null || Replacements.Count == 0)
            {
                return s;
            }

            // Pairs are applied in the fixed order built above, and each replaces every occurrence
            // of its key.
            foreach (var item in Replacements)
            {
                s = s.Replace(item.Key, item.Value);
            }

            return s;
        }

        #endregion
    }

    internal class ScriptInjector
    {
        #region 全局变量

        static bool Enabled { get; set; }

        static InjectMode Mode { get; set; }

        static string Prefix { get; set; }

        /// <summary>另名：A / B（插入代码：canonical 链接）</summary>
        internal static void A(ScanModel m) => Configure(m);

        internal static string B(string html, string path) => RewriteHtml(html, path);

        #endregion

        #region 初始化

        internal static void Configure(ScanModel m)
        {
            // On failure only Enabled is reset. Mode and Prefix keep earlier values but are not
            // read while Enabled is false.
            Enabled = false;
            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            Enabled = m.E40;
            Mode = (InjectMode)m.E41;
            Prefix = m.E42;
        }

        #endregion

        #region 完整文档

        internal static string RewriteHtml(string html, string path)
        {
            if (!Enabled)
            {
                return html;
            }

            // In InjectMode.ExceptIndexPages, a page whose file name equals
            // ResourceStrings.DecodedText05 under IsEqual is returned unchanged.
            if (Mode == InjectMode.ExceptIndexPages && path.GetFileNameSafe().IsEqual(ResourceStrings.DecodedText05))
            {
                return html;
            }

            // The link is formatted from Prefix and the path, wrapped by PathText30, and put in
            // place of every occurrence of PathText27. A page without that marker comes back
            // unchanged.
            var link = string.Format(PathTextCache.PathText28, Prefix, path);
            return html.Replace(PathTextCache.PathText27, string.Format(PathTextCache.PathText30, link));
        }

        #endregion
    }

    internal class UrlRewriteSettings
    {
        #region 全局变量

        static int RootMode { get; set; }

        static int JsMode { get; set; }

        static int CssMode { get; set; }

        static int ImageMode { get; set; }

        static int HomeMode { get; set; }

        static int FontMode { get; set; }

        // 另名：A–G（失效链接：网页、样式、脚本、图片、其它、字体）
        internal static void A(ScanModel m) => LoadSettings(m);
        internal static bool B(ref string nu, ref bool dt) => TryGetRoot(out nu, out dt);
        internal static bool C(string url, out string nu) => TryGetCssUrl(url, out nu);
        internal static bool D(string url, out string nu) => TryGetJsUrl(url, out nu);
        internal static bool E(string url, out string nu) => Environ(url, out nu);
        internal static bool F(out string nu) => TryGetHome(out nu);
        internal static bool G(string url, out string nu) => TryGetFontUrl(url, out nu);

        #endregion

        #region 初始化

        internal static void LoadSettings(ScanModel m)
        {
            // Defaults come from a new ScanModel. When A19 is false the modes are the model's own
            // defaults, and the passed model is never read.
            var def = new ScanModel();

            RootMode = def.A9;
            JsMode = def.A14;
            CssMode = def.A15;
            ImageMode = def.A16;
            HomeMode = def.A17;
            FontMode = def.A18;
            if (!Tool.Models.AppGlobals.A19)
            {
                return;
            }

            RootMode = m.A9;
            JsMode = m.A14;
            CssMode = m.A15;
            ImageMode = m.A16;
            HomeMode = m.A17;
            FontMode = m.A18;
        }

        #endregion

        #region 完整文档

        internal static bool TryGetRoot(out string nu, out bool dt)
        {
            // dt is true only in mode 0, where the result comes from FileNameDecoder; in mode 1 it
            // is "/".
            dt = RootMode == 0;
            if (RootMode == 0)
            {
                nu = FileNameDecoder.DecodeFileNameTwo();
                return true;
            }

            if (RootMode == 1)
            {
                nu = "/";
                return true;
            }
            nu = null;
            return false;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Mode 0 blanks the stylesheet URL, mode 1 keeps it, and any other mode gives null and
        /// false. The script and font lookups below follow the same pattern.
        /// </summary>
        internal static bool TryGetCssUrl(string url, out string nu)
        {
            if (CssMode == 0)
            {
                nu = "";
                return true;
            }

            if (CssMode == 1)
            {
                nu = url;
                return true;
            }

            nu = null;
            return false;
        }

        #endregion

        #region 完整文档

        internal static bool TryGetJsUrl(string url, out string nu)
        {
            if (JsMode == 0)
            {
                nu = "";
                return true;
            }

            if (JsMode == 1)
            {
                nu = url;
                return true;
            }

            nu = null;
            return false;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Mode 0 points the image at the relative name "404.png" instead of blanking it, unlike
        /// the stylesheet, script and font lookups.
        /// </summary>
        internal static bool Environ(string url, out string nu)
        {
            if (ImageMode == 0)
            {
                nu = "404.png";
                return true;
            }

            if (ImageMode == 1)
            {
                nu = url;
                return true;
            }

            nu = null;
            return false;
        }

        #endregion

        #region 完整文档

        /// <summary>
        /// Same mapping as TryGetRoot, but driven by HomeMode and with no dt flag.
        /// </summary>
        internal static bool TryGetHome(out string nu)
        {
            if (HomeMode == 0)
            {
                nu = FileNameDecoder.DecodeFileNameTwo();
                return true;
            }

            if (HomeMode == 1)
            {
                nu = "/";
                return true;
            }

            nu = null;
            return false;
        }

        #endregion

        #region 完整文档

        internal static bool TryGetFontUrl(string url, out string nu)
        {
            if (FontMode == 0)
            {
                nu = "";
                return true;
            }

            if (FontMode == 1)
            {
                nu = url;
                return true;
            }

            nu = null;
            return false;
        }

        #endregion
    }
}
