/*
 * Classifies an HTTP response or address into a FileTypeEnum category and picks a file extension
 * for saving it. Classification tries the Content-Type header first, then the extension in the
 * response URL, then whether the body opens with a DOCTYPE declaration, and it stops at the first
 * answer other than Other. The extension comes from that category and, for images and fonts, from
 * the Content-Type subtype. When the category gives none, it falls back to the URL path and then
 * to the filename in a Content-Disposition header. Every method is static and keeps no state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DalsaVel
{
    public class FileTypeUtility
    {
        public static String GetExtensionName(Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            try
            {
                return Path.GetExtension(uri.LocalPath);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Works like the Uri overload for a plain path or file name; blank input returns null
        /// without calling Path.GetExtension.
        /// </summary>
        public static String GetExtensionName(String  path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            try
            {
                return Path.GetExtension(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static String GetExtensionName(RestSharp.IRestResponse response)
        {
            if (response == null)
            {
                return null;
            }
            // The category decides most answers. Only Image and Font look at the Content-Type
            // subtype, and Other falls through to the URL and header checks below.
            var fileType = GetFileType(response);
            if (fileType == FileTypeEnum.Html)
            {
                return ".html";
            }
            else if (fileType == FileTypeEnum.Js)
            {
                return ".js";
            }
            else if (fileType == FileTypeEnum.Css)
            {
                return ".css";
            }
            else if (fileType == FileTypeEnum.Image)
            {

                // Subtypes are tested in this order. An image type not listed here, such as
                // image/jpeg or image/webp, ends at the .jpg default below.
                if (response.ContentType.IsContain("image/png")) { return ".png"; }
                else if (response.ContentType.IsContain("image/gif")) { return ".gif"; }
                else if (response.ContentType.IsContain("image/svg+xml")) { return ".svg"; }
                else if (response.ContentType.IsContain("image/tiff")) { return ".tif"; }
                else if (response.ContentType.IsContain("image/vnd.wap.wbmp")) { return ".wbmp"; }
                // Not an image content type: the type came from the URL, so its extension is kept.
                else if (GetFileTypeByContentType(response.ContentType) != FileTypeEnum.Image) { return GetExtensionName(response.ResponseUri); }

                return ".jpg";
            }
            else if (fileType == FileTypeEnum.Font)
            {
                // Font types not listed here, a TrueType one included, are given .woff.
                if (response.ContentType.IsContain("font/x-woff")) { return ".woff"; }
                else if (response.ContentType.IsContain("application/font-woff2")) { return ".woff2"; }
                else if (response.ContentType.IsContain("application/vnd.ms-fontobject")) { return ".eot"; }
                else { return ".woff"; }
            }
            else if (fileType == FileTypeEnum.Icon)
            {
                return ".ico";
            }
            else if (fileType == FileTypeEnum.Json)
            {
                return ".json";
            }


            // Reached only for Other. A non-blank URL extension wins, so an address with no
            // extension in its path falls through to the header scan.
            if (response.ResponseUri != null)
            {
                var extension = GetExtensionName(response.ResponseUri);
                if (!string.IsNullOrWhiteSpace(extension))
                {
                    return extension;
                }
            }

            // Checks each header named Content-Disposition and returns the first extension found
            // there; null means no source gave one.
            if (response.Headers != null)
            {
                foreach (var rh in response.Headers)
                {
                    if (rh.Name.IsEquals("Content-Disposition"))
                    {
                        if (GetExtensionNameFromDisposition(rh.Value?.ToString(), out string name))
                        {
                            return name;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 从filename读取 如果有
        ///filename=3.7.1&#94;.jpg
        /// </summary>
        /// <param name="value"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static bool GetExtensionNameFromDisposition(string value, out string s)
        {
          
            // For attachment; filename="report.pdf" the parts are attachment and
            // filename="report.pdf". The second becomes report.pdf once the quotes are trimmed,
            // and s becomes .pdf. A filename part whose value has no extension does not end the
            // loop, so a later part can still match.
            if (!string.IsNullOrWhiteSpace(value))
            {
                var keys = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).
                    ToList();

                foreach (var key in keys)
                {
                    var keyValue = key.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries).
                        Select(p => p.Trim()).ToList();

                    // Split at the first '=' only, so a value may hold another '='.
                    // StartsWith also matches "filename*".
                    if (keyValue[0].StartsWith("filename") && keyValue.Count == 2)
                    {
                        var filename = keyValue[1];
                        if (!string.IsNullOrWhiteSpace(filename))
                        {
                          
                            var extension = GetExtensionName( filename.Trim(new char[] { ' ','\'','"'}) );
                            if (!string.IsNullOrWhiteSpace(extension))
                            {
                                s = extension;
                                return true;
                            }
                        }
                    }
                }
            }

            // s is always assigned; it is null whenever false is returned.
            s = null;
            return false;

        }

        /// <summary>
        /// The checks run from the explicit header to the body scan. For example, a response with
        /// Content-Type application/octet-stream and a URL ending in .css is Css, and the body is
        /// never read. The response must be non-null.
        /// </summary>
        public static FileTypeEnum GetFileType(RestSharp.IRestResponse response)
        {

            //获取contentType
            var fileType = GetFileTypeByContentType(response.ContentType);
            if (fileType != FileTypeEnum.Other)
            {
                return fileType;
            }

            //读取url中的扩展名
            fileType = GetFileTypeByUrl(response.ResponseUri?.ToString());
            if (fileType != FileTypeEnum.Other)
            {
                return fileType;
            }

            //读取html内容中是否包含html标签
            fileType = GetFileTypeByContent(response);
            if (fileType != FileTypeEnum.Other)
            {
                return fileType;
            }


            return FileTypeEnum.Other;


        }

        /// <summary>
        /// Anchored at the start and case-insensitive, so &lt;!doctype html&gt; matches but a page
        /// opening directly with &lt;html&gt; does not.
        /// </summary>
        private static readonly Regex RegHtml = new Regex("^<!DOCTYPE[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        internal static FileTypeEnum GetFileTypeByContent(RestSharp.IRestResponse response)
        {


            if (string.IsNullOrWhiteSpace(response.Content))
            {
                return FileTypeEnum.Other;
            }


            // Leading whitespace is trimmed first, so blank lines before the declaration still
            // give Html.
            if (RegHtml.IsMatch(response.Content.TrimStart()))
            {
                return FileTypeEnum.Html;
            }
            return FileTypeEnum.Other;


        }

        /// <summary>
        /// 从接口头文件ContentType中判断文件类型
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns></returns>
        internal static FileTypeEnum GetFileTypeByContentType(string contentType)
        {

            if (string.IsNullOrWhiteSpace(contentType))
            {
                return FileTypeEnum.Other;
            }

        
            // Substring tests run in a fixed order and the first hit wins. application/xhtml+xml
            // is Html and text/css is Css. image/x-icon is Icon only because it is tested before
            // the general image check, and application/font-woff is Font.
            if (contentType.IsContain("html"))
            {
                return FileTypeEnum.Html;
            }
            else if (contentType.IsContain("css"))
            {
                return FileTypeEnum.Css;
            }
            else if (contentType.IsContain("javascript"))
            {
                return FileTypeEnum.Js;
            }
            else if (contentType.IsContain("image/x-icon"))
            {
                return FileTypeEnum.Icon;
            }
            else if (contentType.IsContain("image"))
            {
                return FileTypeEnum.Image;
            }
            else if (contentType.IsContain("font"))
            {
                return FileTypeEnum.Font;
            }
            else if (contentType.IsContain("json"))
            {
                return FileTypeEnum.Json;
            }

            return FileTypeEnum.Other;
     
        }


        /// <summary>
        /// 从url中判断文件类型
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal static FileTypeEnum GetFileTypeByUrl(string url)
        {

            // Blank text, or text that ToUri turns into null, gives Other. Otherwise the extension
            // of the address path is compared with fixed lists: .ttf counts as Font, and .jpeg and
            // .bmp count as Image.
            if (string.IsNullOrWhiteSpace(url))
            {
                return FileTypeEnum.Other;
            }

            var uri = url.ToUri();
            if (uri == null)
            {
                return FileTypeEnum.Other;
            }

            var extensionName = GetExtensionName(uri);
            if (extensionName.IsEquals(".html"))
            {
                return FileTypeEnum.Html;

            }
            else if (extensionName.IsEquals(".css"))
            {
                return FileTypeEnum.Css;

            }
            else if (extensionName.IsEquals(".js"))
            {
                return FileTypeEnum.Js;

            }
            else if (extensionName.IsEquals(".woff") || extensionName.IsEquals(".woff2") || extensionName.IsEquals(".eot") || extensionName.IsEquals(".ttf"))
            {
                return FileTypeEnum.Font;

            }
            else if (extensionName.IsEquals(".json"))
            {
                return FileTypeEnum.Json;

            }
            else if (extensionName.IsEquals(".ico"))
            {
                return FileTypeEnum.Icon;

            }
            else if (extensionName.IsEquals(".jpg") || extensionName.IsEquals(".png") || extensionName.IsEquals(".gif") || extensionName.IsEquals(".svg") || extensionName.IsEquals(".bmp") || extensionName.IsEquals(".jpeg"))
            {
                return FileTypeEnum.Image;

            }
            return FileTypeEnum.Other;

           
        }
    }
}
