/*
 * Works out which character encoding a fetched CSS response uses, and prepares stylesheet text for
 * reuse. GetResponseEncodingForCssSheet gathers three candidates through
 * CssSheetUtility.GetResponseEncodingForCss: the Content-Type header, the byte order mark and a
 * leading @charset rule. It then falls back to the link tag's charset and the page's charset
 * supplied by the caller. Header parsing is shared with HtmlSheetUtility, and the BOM detector
 * here is also used by the HTML side. DeleteCssSheetCharset strips @charset rules so that sheet
 * text can be merged or inlined.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace DalsaVel.CssSheet
{
	/// <summary>
	/// Holds the detected candidates; ByteEncoding is the final pick used to decode the raw bytes,
	/// not only the BOM result.
	/// </summary>
	public class CssSheetEncodingModel
	{
		public string HeaderEncoding { get; set; }

		public string ByteEncoding { get; set; }

		public string ContentEncoding { get; set; }
	}

	public static class CssSheetExtension
	{
		public static string GetEncodingByLinkCharset(this string linkTag)
		{
			return CssSheetUtility.GetEncodingByLinkCharset(linkTag);
		}

		public static string DeleteCssSheetCharset(this string cssSheet)
		{
			return CssSheetUtility.DeleteCssSheetCharset(cssSheet);
		}

		public static CssSheetEncodingModel GetResponseEncodingForCssSheet(this RestSharp.IRestResponse response, string linkCharset, string pageCharset)
		{
			string headerEncoding;
			string bomEncoding;
			string charsetEncoding;

			CssSheetUtility.GetResponseEncodingForCss(response, out headerEncoding, out bomEncoding, out charsetEncoding);

			var result = new CssSheetEncodingModel()
			{
				HeaderEncoding = headerEncoding,
				ContentEncoding = charsetEncoding
			};

			// The BOM is read from the raw bytes themselves, so it outranks every declared value;
			// whitespace-only candidates count as missing.
			if (!string.IsNullOrWhiteSpace(bomEncoding))
				result.ByteEncoding = bomEncoding;
			else if (!string.IsNullOrWhiteSpace(headerEncoding))
				result.ByteEncoding = headerEncoding;
			else if (!string.IsNullOrWhiteSpace(charsetEncoding))
				result.ByteEncoding = charsetEncoding;

			//没编码只能用HTML和Link或页面的编码

			else if (!string.IsNullOrWhiteSpace(linkCharset))
				result.ByteEncoding = linkCharset;
			else if (!string.IsNullOrWhiteSpace(pageCharset))
				result.ByteEncoding = pageCharset;
			else
				result.ByteEncoding = "utf-8";//默认是utf8，就是没有任何信息的编码信息还是按照utf-8处理，总比gb错误吧

			return result;
		}
	}

	/// <summary>
	/// 核心：工具类
	/// </summary>
	internal class CssSheetUtility
	{
		#region Link
		/// <summary>
		/// Finds only the first &lt;link&gt; tag that mentions charset anywhere inside it;
		/// Singleline lets the tag span lines.
		/// </summary>
		static readonly Regex RegexLink = new Regex(@"<link[^>]+charset[^>]+>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		/// <summary>
		/// Removes spaces around '=' so the lookbehinds below, which need charset= with nothing in
		/// between, also match charset = "gbk".
		/// </summary>
		static readonly Regex RegexLinkEq = new Regex(@"[ ]*=[ ]*", RegexOptions.IgnoreCase | RegexOptions.Singleline); //去掉Meta内容中 连等号两侧的空格

		static readonly Regex RegexLinkQuotedCharset = new Regex("(?<=charset=\")[^\"]+(?=\")|(?<=charset=')[^']+(?=')", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		/// <summary>
		/// Unquoted value, as in charset=utf-8. Like the meta pattern, it stops at a quote, so an
		/// empty quoted value gives no match.
		/// </summary>
		static readonly Regex RegexLinkUnquotedCharset = new Regex(@"(?<=charset=)[^""'/> ]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		/// <summary>
		/// 根据Link.Attributes.charset获取编码
		/// </summary>
		/// <param name="linkTag"></param>
		/// <returns></returns>
		internal static string GetEncodingByLinkCharset(string linkTag)
		{
			var matchLink = RegexLink.Match(linkTag);
			if (!matchLink.Success)
				return null;

			var strLink = RegexLinkEq.Replace(matchLink.Value, "=");
			var match1 = RegexLinkQuotedCharset.Match(strLink);
			// The quoted form is tried first, e.g. charset='gbk' gives gbk; a failed match has an
			// empty Value, so control falls through to the unquoted pattern.
			if (!string.IsNullOrWhiteSpace(match1.Value))
				return match1.Value;

			var match2 = RegexLinkUnquotedCharset.Match(strLink);
			if (!string.IsNullOrWhiteSpace(match2.Value))
				return match2.Value;

			return null;
		}
		#endregion

		/// <summary>
		/// 根据BOM头获取编码
		/// </summary>
		/// <param name="bt"></param>
		/// <returns></returns>
		internal static string GetEncodingByByte(byte[] bt)
		{
			if (bt == null || bt.Length == 0)
				return null;

			/*
				Bytes                                   Encoding Form
			00 00 FE FF                                 UTF-32, big-endian	*
			FF FE 00 00                                 UTF-32, little-endian *
			EF BB BF                                    UTF-8
			FE FF                                       UTF-16, big-endian
			FF FE                                       UTF-16, little-endian
			*/
			byte[] utf8Bom = { 0xef, 0xbb, 0xbf };//utf8的bom头
			// The order of checks matters: the 4-byte patterns come before the 2-byte ones, so FF
			// FE 00 00 reports utf-32 instead of the utf-16 that its first two bytes would also
			// match. Names are returned without endianness.
			if (bt.Length >= 3 && bt[0] == utf8Bom[0] && bt[1] == utf8Bom[1] && bt[2] == utf8Bom[2])
				return "utf-8";

			byte[] btU32Bom = { 0x00, 0x00, 0xfe, 0xff }; //utf32-big-endian
			if (bt.Length >= 4 && bt[0] == btU32Bom[0] && bt[1] == btU32Bom[1] && bt[2] == btU32Bom[2] && bt[3] == btU32Bom[3])
				return "utf-32";

			byte[] btU32ltBom = { 0xff, 0xfe, 0x00, 0x00 };//utf32-little-endian
			if (bt.Length >= 4 && bt[0] == btU32ltBom[0] && bt[1] == btU32ltBom[1] && bt[2] == btU32ltBom[2] && bt[3] == btU32ltBom[3])
				return "utf-32";

			byte[] btU32bgBom = { 0x00, 0x00, 0xff, 0xfe };//utf32-big-endian
			if (bt.Length >= 4 && bt[0] == btU32bgBom[0] && bt[1] == btU32bgBom[1] && bt[2] == btU32bgBom[2] && bt[3] == btU32bgBom[3])
				return "utf-32";

			byte[] btU32ltBom1 = { 0xfe, 0xff, 0x00, 0x00 };//utf32-little-endian
			if (bt.Length >= 4 && bt[0] == btU32ltBom1[0] && bt[1] == btU32ltBom1[1] && bt[2] == btU32ltBom1[2] && bt[3] == btU32ltBom1[3])
				return "utf-32";

			byte[] btU16bgBom = { 0xfe, 0xff };//utf16-big-endian
			if (bt.Length >= 2 && bt[0] == btU16bgBom[0] && bt[1] == btU16bgBom[1])
				return "utf-16";

			byte[] btU16ltBom = { 0xff, 0xfe };//utf16-little-endian
			if (bt.Length >= 2 && bt[0] == btU16ltBom[0] && bt[1] == btU16ltBom[1])
				return "utf-16";

			return null;
		}

		#region 根据CSS内容中的编码
		static readonly Regex RegexCharset = new Regex(@"^@charset[^;]+;", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex RegexCharsetValue = new Regex("(?<=\").*(?=\")|(?<=').*(?=')");

		internal static string GetEncodingByCssContentCharset(string content)
		{

			var match = RegexCharset.Match(content);
			if (!match.Success)
				return null;

			var matchValue = RegexCharsetValue.Match(match.Value);

			if (!matchValue.Success)
				return null;
			if (!string.IsNullOrWhiteSpace(matchValue.Value))
				return matchValue.Value;

			return null;
		}
		#endregion

		#region 根据响应头、响应内容、BOM获取编码
		/// <summary>
		/// 尝试所有可能的取CSS编码
		/// </summary>
		/// <param name="response"></param>
		/// <param name="headerEncoding"></param>
		/// <param name="bomEncoding"></param>
		/// <param name="charsetEncoding"></param>
		internal static void GetResponseEncodingForCss(RestSharp.IRestResponse response, out string headerEncoding, out string bomEncoding, out string charsetEncoding)
		{
			// Each detector returns null when it finds nothing; all three are computed
			// independently, and the caller does the ranking.
			headerEncoding = HtmlSheet.HtmlSheetUtility.GetEncodingByResponseContentType(response.ContentType);
			bomEncoding = CssSheetUtility.GetEncodingByByte(response.RawBytes);
			charsetEncoding = GetEncodingByCssContentCharset(response.Content);
		}
		#endregion

		#region 删除CssSheet中的Charset(由于@Charset只能出现在第一行并且没有空格，为了规范想直接使用就得删除所有，如果只保留第一行的，则会出现层叠样式故障)
		/// <summary>
		/// Unanchored, unlike RegexCharset, so it also catches rules in the middle of text, e.g. in
		/// sheets joined together.
		/// </summary>
		static readonly Regex RegexDelCharset = new Regex(@"@charset[^;]+;", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		internal static string DeleteCssSheetCharset(string cssSheet)
		{
			var matches = RegexDelCharset.Matches(cssSheet);
			if (matches.Count == 0)
				return cssSheet;

			foreach (Match match in matches)
			{
				// A match containing '{' ran into a rule block because no ';' came first, so
				// removing it would cut style text; such matches are kept. Replace removes every
				// identical occurrence, so repeated matches do no harm. Example: "@charset
				// \"utf-8\";a{}" becomes "a{}".
				if (match.Value.IndexOf('{') == -1)//不能删除在'{'后出现的@charset - 样式错误
					cssSheet = cssSheet.Replace(match.Value, "");
			}

			return cssSheet;
		}
		#endregion
	}
}
