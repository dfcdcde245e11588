using System;
using System.Text;
using DalsaVel;
using DalsaVel.HtmlSheet;
using RestSharp;
using Xunit;

namespace Tool.Tests
{
    public class DalsaVelTests
    {
        private static RestResponse Response(string contentType, byte[] raw, string url = "http://127.0.0.1/x")
        {
            // Content is always UTF-8 decoded here, whatever the bytes, so the charset code has to
            // work from RawBytes.
            return new RestResponse { ContentType = contentType, RawBytes = raw, Content = Encoding.UTF8.GetString(raw), ResponseUri = new Uri(url) };
        }

        [Fact]
        public void CharsetComesFromBomThenHeaderThenMeta()
        {
            var gbk = Encoding.GetEncoding("gb2312");
            var page = "<html><head><meta charset=\"gb2312\"></head><body>中文</body></html>";
            var bom = new byte[] { 0xEF, 0xBB, 0xBF };
            var withBom = new byte[bom.Length + 3];
            bom.CopyTo(withBom, 0);
            Encoding.ASCII.GetBytes("abc").CopyTo(withBom, 3);

            // A UTF-8 BOM beats a header charset, and a header charset beats the meta tag. Without
            // a header charset the meta tag decides.
            Assert.Equal("utf-8", Response("text/html; charset=gbk", withBom).GetResponseEncodingThenGuess(), StringComparer.OrdinalIgnoreCase);
            Assert.Equal("gbk", Response("text/html; charset=gbk", gbk.GetBytes("abc")).GetResponseEncodingThenGuess(), StringComparer.OrdinalIgnoreCase);
            Assert.Equal("gb2312", Response("text/html", gbk.GetBytes(page)).GetResponseEncodingThenGuess(), StringComparer.OrdinalIgnoreCase);
        }

        [Fact]
        public void ContentIsReencodedFromTheDetectedCharset()
        {
            var gbk = Encoding.GetEncoding("gb2312");
            var page = "<html><head><meta charset=\"gb2312\"></head><body>中文</body></html>";
            var response = Response("text/html", gbk.GetBytes(page));

            Assert.True(response.ResetResponseContentValue());
            Assert.Contains("中文", response.Content);

            // RawBytes are rewritten in the new charset, so the page decodes back to the original
            // text.
            response.ChangeResponseContentRawBytesEncoding("utf-8");
            Assert.Equal(page, Encoding.UTF8.GetString(response.RawBytes));

            // No body and nothing to tell the charset by: the content is empty, not an error.
            var empty = new RestResponse { ContentType = "text/html", ResponseUri = new Uri("http://127.0.0.1/x") };
            Assert.True(empty.ResetResponseContentValue());
            Assert.Equal("", empty.Content);
        }

        [Fact]
        public void FileTypeComesFromHeaderThenUrlThenContent()
        {
            // The header type decides first. Without it, the URL extension, query ignored. Without
            // that, the body must open, after whitespace, with a doctype to count as HTML; a bare
            // tag gives Other.
            Assert.Equal(FileTypeEnum.Css, Response("text/css", new byte[1]).GetFileType());
            Assert.Equal(FileTypeEnum.Icon, Response("image/x-icon", new byte[1]).GetFileType());
            Assert.Equal(FileTypeEnum.Js, Response(null, new byte[1], "http://127.0.0.1/a/app.js?v=1").GetFileType());
            Assert.Equal(FileTypeEnum.Html, Response(null, Encoding.UTF8.GetBytes("  <!DOCTYPE html><p>x</p>")).GetFileType());
            Assert.Equal(FileTypeEnum.Other, Response(null, Encoding.UTF8.GetBytes("<p>x</p>")).GetFileType());
        }
    }
}
