/*
 * Detects and rewrites the encoding of HTML responses fetched with RestSharp. Candidates come from
 * the Content-Type header, the byte order mark (via CssSheetUtility) and the first meta tag
 * mentioning charset. GetResponseEncodingThenGuess ranks them, and when all are missing it guesses
 * between utf-8 and gb2312 by decoding the raw bytes. ResetResponseContentValue and
 * ChangeResponseContentRawBytesEncoding then change the response's Content and RawBytes using that
 * result. The Replate methods rewrite or insert charset metas so the HTML declares a chosen
 * encoding. GetCharsetMetas sorts meta tags into Html4 or Html5 style, which decides how they are
 * parsed and replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DalsaVel.HtmlSheet
{
	public class HtmlSheetEncodingModel
	{
		public string HeaderEncoding { get; set; }

		public string ByteEncoding { get; set; }

		public string ContentEncoding { get; set; }
	}

	public static class HtmlSheetExtension
	{
		/// <summary>
		/// Returns the three raw candidates without ranking them, and any may be null; unlike the
		/// CSS model, ByteEncoding here is only the BOM result.
		/// </summary>
		public static HtmlSheetEncodingModel GetResponseEncoding(this RestSharp.IRestResponse response)
		{
			return new HtmlSheetEncodingModel
			{
				HeaderEncoding = HtmlSheetUtility.GetEncodingByResponseContentType(response.ContentType),
				ByteEncoding = CssSheet.CssSheetUtility.GetEncodingByByte(response.RawBytes),
				ContentEncoding = HtmlSheetUtility.GetEncodingByHtml(response.Content)
			};
		}

		/// <summary>
		/// 优先取已知的，如果已知的都为空，则从RawBytes猜测
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		public static string GetResponseEncodingThenGuess(this RestSharp.IRestResponse response)
		{
			// The ranking is BOM, then header, then meta; only null is tested, which suffices
			// because these detectors return null rather than blanks.
			var encodingModel = response.GetResponseEncoding();
			if (encodingModel.ByteEncoding != null)
				return encodingModel.ByteEncoding;

			if (encodingModel.HeaderEncoding != null)
				return encodingModel.HeaderEncoding;

			if (encodingModel.ContentEncoding != null)
				return encodingModel.ContentEncoding;

			//到这里说明即没Bom头，也没有响应头和内容的Meta

			//可能编码值不对，尝试猜测编码
			if (response.RawBytes == null || response.RawBytes.Length == 0)
				return "utf-8";

			//如果直接使用utf-8转换时，出现乱码，说明原来应该是gb2312的，反之则是utf-8
			if (Encoding.UTF8.GetString(response.RawBytes).IsContain("�"))
			{
				// The character 锟 is what gb2312 shows for the UTF-8 bytes of U+FFFD already
				// stored in the data, so seeing it keeps utf-8; otherwise gb2312 is chosen.
				return Encoding.GetEncoding("gb2312").GetString(response.RawBytes).IsContain("锟") ? "utf-8" : "gb2312";
			}

			return "utf-8";
		}

		/// <summary>
		/// 重设Response编码
		/// </summary>
		/// <param name="response"></param>
		/// <param name="knowRawBytesEncoding">利用已知的编码重设Content</param>
		/// <returns></returns>
		public static bool ResetResponseContentValue(this RestSharp.IRestResponse response, string knowRawBytesEncoding = null)
		{
			Encoding encoding;
			// If Encoding.GetEncoding rejects an explicit name, the method returns false and
			// leaves Content unchanged.
			if (!string.IsNullOrWhiteSpace(knowRawBytesEncoding))
			{
				try
				{
					encoding = Encoding.GetEncoding(knowRawBytesEncoding);
				}
				catch (Exception)
				{
					return false;
				}
			}
			else
			{
				knowRawBytesEncoding = response.GetResponseEncodingThenGuess();

				encoding = Encoding.GetEncoding(knowRawBytesEncoding);
			}


			// Null RawBytes gives an empty Content rather than keeping the old value.
			response.Content = response.RawBytes != null ? encoding.GetString(response.RawBytes) : "";

			return true;
		}

		/// <summary>
		/// 改变RawBytes编码，同时根据原编码，设置content。 
		/// <para>注意：会改变原RawBytes和Content值</para>
		/// </summary>
		/// <param name="response"></param>
		/// <param name="newEncoding"></param>
		public static void ChangeResponseContentRawBytesEncoding(this RestSharp.IRestResponse response, string newEncoding)
		{
			// The guess reads RawBytes, so it must run before they are replaced. The bytes are
			// decoded with the old encoding and Content is then re-encoded into the new one, which
			// keeps Content and RawBytes consistent; ContentEncoding only records the name.
			var oldEncoding = response.GetResponseEncodingThenGuess();

			response.ContentEncoding = newEncoding;
			response.Content = Encoding.GetEncoding(oldEncoding).GetString(response.RawBytes);

			response.RawBytes = Encoding.GetEncoding(newEncoding).GetBytes(response.Content);
		}

		public static string ReplateHtmlCharsetEncoding(this string html, string contentEncoding)
		{
			return string.IsNullOrEmpty(html) ? html : HtmlSheetUtility.ReplateHtmlCharsetEncoding(html, contentEncoding);
		}

		/// <summary>
		/// 获取内容编码标志(4/5)，如果没有，返回null
		/// </summary>
		/// <param name="html"></param>
		/// <returns></returns>
		public static string GetEncodingByHtml(this string html)
		{
			return HtmlSheetUtility.GetEncodingByHtml(html);
		}

		public static void ReplateHtmlCharsetEncoding(this RestSharp.IRestResponse response, string contentEncoding)
		{
			response.Content = response.Content.ReplateHtmlCharsetEncoding(contentEncoding);
		}
	}

	internal class HtmlSheetUtility
	{
		/// <summary>
		/// Shared with the patterns below so that charset = "x" becomes charset="x" before the
		/// lookbehinds run.
		/// </summary>
		static readonly Regex RegMetaEq = new Regex(@"[ ]*=[ ]*", RegexOptions.Singleline | RegexOptions.IgnoreCase); //去掉Meta内容中 连等号两侧的空格
		static readonly Regex RegMetaQuotedContent = new Regex("(?<=content=\")[^\"]+(?=\")|(?<=content=')[^']+(?=')", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex RegMetaQuotedCharset = new Regex("(?<=charset=\")[^\"]+(?=\")|(?<=charset=')[^']+(?=')", RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static readonly Regex RegMetaUnquotedCharset = new Regex(@"(?<=charset=)[^""' >/]+", RegexOptions.Singleline | RegexOptions.IgnoreCase);

		#region meta获取内容或charset
		static readonly Regex RegMeta = new Regex(@"<meta[^>]+>", RegexOptions.Singleline | RegexOptions.IgnoreCase); //找到所有meta标签

		/// <summary>
		/// Keeps any meta whose text contains charset anywhere, including inside attribute values.
		/// </summary>
		static readonly Regex RegMetaCharset = new Regex(@"charset", RegexOptions.Singleline | RegexOptions.IgnoreCase); //所有带charset的meta
		#endregion

		#region 判断编码是否有效
		/// <summary>
		/// 是否有效的编码
		/// </summary>
		/// <param name="encoding"></param>
		/// <returns></returns>
		internal static bool IsEncoding(string encoding)
		{
			// A name counts as valid when Encoding.GetEncoding accepts it; any exception yields
			// false.
			if (string.IsNullOrWhiteSpace(encoding))
				return false;

			try
			{
				Encoding.GetEncoding(encoding);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion

		internal static string ReplateHtmlCharsetEncoding(string html, string contentEncoding)
		{
			if (string.IsNullOrWhiteSpace(html))
				return html;

			// With no charset meta, one is inserted after <head>; otherwise each existing meta is
			// replaced whole in its own Html4 or Html5 form. Example: <meta charset=gbk> with
			// "utf-8" becomes <meta charset="utf-8">.
			var charsetMetaList = GetCharsetMetas(html);
			if (charsetMetaList.Count == 0)
				html = AddHtmlEncoding(html, contentEncoding);

			foreach (var charsetMeta in charsetMetaList)
			{
				if (charsetMeta.CodeType == CodeTypeEnum.Html4)//content
					html = html.Replace(charsetMeta.Meta, @"<meta http-equiv=""Content-Type"" content=""text/html;charset=" + contentEncoding + @""">");
				else if (charsetMeta.CodeType == CodeTypeEnum.Html5)//charset
					html = html.Replace(charsetMeta.Meta, "<meta charset=\"" + contentEncoding + "\">");
			}

			return html;
		}

		internal static string AddHtmlEncoding(string html, string contentEncoding)
		{
			// string.Replace is ordinal and case-sensitive, so only the exact text "<head>" is
			// matched; <HEAD> or <head lang="en"> leaves html as it was, and every exact
			// occurrence gets a meta.
			return html.Replace("<head>", "<head>\r\n    <meta charset=\"" + contentEncoding + "\">");//<meta charset="utf-8">
		}

		#region 根据响应头和HTML获取编码
		internal static string GetEncodingByResponseContentType(string contentType)
		{
			if (string.IsNullOrWhiteSpace(contentType))
				return null;

			// Example: "text/html; charset=GBK" splits into "text/html" and " charset=GBK", giving
			// "GBK", which passes IsEncoding and is returned as "gbk". The first charset part
			// wins; a part with more than one '=' is skipped, and an unknown name gives null.
			var split = contentType.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			string charset = null;
			foreach (var item in split)
			{
				var entTmp = item.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				if (entTmp[0].Trim().Equals("charset", StringComparison.OrdinalIgnoreCase) && entTmp.Count == 2)
				{
					charset = entTmp[1].Trim();
					break;
				}
			}

			return !IsEncoding(charset) ? null : charset?.ToLower();
		}

		internal static string GetEncodingByHtml(string html)
		{
			if (string.IsNullOrWhiteSpace(html))
				return null;

			var charsetMetaList = GetCharsetMetas(html);
			if (charsetMetaList.Count == 0)
				return null;

			// Only the first charset meta counts. The substring checks below win in the order
			// utf-8, gb2312, gbk wherever the text appears in the tag, before any attribute
			// parsing.
			var charsetMeta = charsetMetaList.First();
			var meta = charsetMeta.Meta;
			if (meta.IndexOf("utf-8", StringComparison.OrdinalIgnoreCase) > -1)
				return "utf-8";
			if (meta.IndexOf("gb2312", StringComparison.OrdinalIgnoreCase) > -1)
				return "gb2312";
			if (meta.IndexOf("gbk", StringComparison.OrdinalIgnoreCase) > -1)
				return "gbk";
			switch (charsetMeta.CodeType)
			{
				case CodeTypeEnum.Html4:
					return GetMetaEncodingByHtml4(meta);
				case CodeTypeEnum.Html5:
					return GetMetaEncodingByHtml5(meta);
				default:
					return null;
			}
		}
		internal static string GetMetaEncodingByHtml4(string meta)
		{
			meta = RegMetaEq.Replace(meta, "=");
			var match = RegMetaQuotedContent.Match(meta);
			// For Html4 metas, the content attribute is parsed as a Content-Type value, e.g.
			// content="text/html; charset=big5" gives big5 if the name is known.
			return match.Success ? GetEncodingByResponseContentType(match.Value) : null;
		}
		internal static string GetMetaEncodingByHtml5(string meta)
		{
			meta = RegMetaEq.Replace(meta, "=");
			// The quoted form is tried before the unquoted one, which stops at a quote, a space,
			// '>' or '/'; both results are validated and lowercased.
			var match = RegMetaQuotedCharset.Match(meta);
			if (match.Success)
			{
				var charset1 = match.Value.Trim();
				return !IsEncoding(charset1) ? null : charset1.ToLower();
			}

			match = RegMetaUnquotedCharset.Match(meta);
			if (match.Success)
			{
				var charset = match.Value.Trim();
				return !IsEncoding(charset) ? null : charset.ToLower();
			}

			return null;
		}
		#endregion

		#region 获取所有CharsetMeta
		internal static List<EncodingModel> GetCharsetMetas(string html)
		{
			var list = new List<EncodingModel>();
			MatchCollection matches = RegMeta.Matches(html);
			if (matches.Count == 0)
				return list;

			list.AddRange(from Match item in matches
						  select new
						  {
							  item,
							  b = RegMetaCharset.IsMatch(item.Value)
						  }
						   into @t
						   where @t.b
						   select new EncodingModel
						   {
							   Meta = @t.item.Value,
							   CodeType = @t.item.Value.IndexOf("content", StringComparison.OrdinalIgnoreCase) > -1 ? CodeTypeEnum.Html4 : CodeTypeEnum.Html5/*charset*/
						   });
			return list;
		}
		#endregion
	}
}
