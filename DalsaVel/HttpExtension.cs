/*
 * Sends HTTP requests through RestSharp and shapes their responses, driven by one HttpParam that
 * carries headers, cookies, timeouts, proxy, certificate path, speed limit and progress callbacks.
 * HttpParam is filled from a RequestHeader and a cookie string: known header names become
 * properties, and the cookie text becomes a CookieContainer for the request host. HttpRequest
 * hands each call to HttpUtility, which builds a RestClient and sets headers when the web request
 * is created. It then copies the body through a ProgressMemoryStream, optionally bounds the whole
 * call with a download timeout, and may strip a UTF-8 BOM or re-decode the bytes. The extension
 * methods read the file type, extension and Content-Disposition file name from a finished
 * response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace DalsaVel
{
    public static class HttpExtension
    {
        /// <summary>
        /// 从接口响应中获取文件类型
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static FileTypeEnum GetFileType(this RestSharp.IRestResponse response)
        {
            return FileTypeUtility.GetFileType(response);

        }

        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static String GetExtensionName(this RestSharp.IRestResponse response)
        {
            return FileTypeUtility.GetExtensionName(response);
        }

        /// <summary>
        /// 从接口响应中的文件名
        /// 读取头部Content-Disposition中的filename
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static string GetFileNameByHeaderContentDisposition(this RestSharp.IRestResponse response)
        {

            // Returns null when the response has no headers at all; otherwise the result is
            // whatever GetFileNameByHeaders gives, null or an empty string included.
            if (response.Headers == null || response.Headers.Count == 0)
            {
                return null;
            }

            return GetFileNameByHeaders(response.Headers);

        }

        /// <summary>
        /// Uses only the first Content-Disposition header with a non-null value. Returns null when
        /// there is none or it is blank. Otherwise it returns the decoded name from the first part
        /// whose key starts with filename in any case, or an empty string when no such part has a
        /// value.
        /// </summary>
        internal static string GetFileNameByHeaders(IList<RestSharp.Parameter> headers)
        {
            var content = string.Empty;
            foreach (var rh in headers)
            {
                if (rh.Name.IsEquals("Content-Disposition"))
                {
                    if (rh.Value != null)
                    {
                        content = rh.Value.ToString();
                        break;
                    }     
                }
            }

            if (string.IsNullOrWhiteSpace(content))
            {
                return null;
            }


            var name = string.Empty;

            // HTML entities are decoded before splitting, so an entity in the header arrives as
            // the character it names; splitting each part at its first = keeps any further = in
            // the file name.
            var list = System.Web.HttpUtility.HtmlDecode(content).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var item in list)
            {
                if (string.IsNullOrWhiteSpace(item))
                {
                    continue;
                }
                var keyValue = item.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (keyValue.Count == 2)
                {
                    // Whichever filename part comes first wins, so filename and filename* are
                    // never compared with each other.
                    if (keyValue[0].Trim().StartsWith("filename", StringComparison.OrdinalIgnoreCase))
                    {
                        // Surrounding spaces and double quotes are trimmed. The text is then
                        // turned back into its ISO-8859-1 bytes and read as UTF-8, which recovers
                        // a UTF-8 name stored one byte per char; plain ASCII names pass through
                        // unchanged.
                        name = Encoding.UTF8.GetString(Encoding.GetEncoding("ISO8859-1").GetBytes(keyValue[1].Trim(new char[] { ' ', '"' })));
                        // filename*=charset'language'percent-encoded-name
                        if (keyValue[0].Trim().EndsWith("*"))
                        {
                            // Drops everything up to the last apostrophe and percent-decodes the
                            // rest, so filename*=UTF-8''a%20b.txt gives a b.txt.
                            name = Uri.UnescapeDataString(name.Substring(name.LastIndexOf('\'') + 1));
                        }
                        break;

                    }
                }
            }


            return name;

        }
    }

    /// <summary>
    /// 设置POST或GET请求时 需要的头协议
    /// </summary>
    public class HttpParam
    {

        /// <summary>
        /// 获取或设置 User-Agent 标头的值。
        /// </summary>
        public string UserAgent
        {
            // Default desktop-browser value; SetClientParam copies it to the client only when it
            // is non-blank.
            get; set;
        } = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/76.0.3809.100 Safari/537.36";

        /// <summary>
        /// 获取或设置 Accept-Language 标头的值。
        /// </summary>
        public string AcceptLanguage
        {
            // SetClientRequest sends this as Accept-Language unless it is blank.
            get; set;
        } = "zh-CN,zh;q=0.9";

        /// <summary>
        /// 证书路径
        /// </summary>
        public string CerPath { get; set; } = "";

        /// <summary>
        /// 获取或设置此请求的接受标头的值。
        /// </summary>
        public string Accept { get; set; } = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3";

        /// <summary>
        /// 当设置完相应的值后 set会被忽略
        /// 设置请求头信息
        /// </summary>
        internal  List<KeyValuePair<string, string>> Headers { get; set; } = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Keeps every default, with no cookies and no extra headers.
        /// </summary>
        public HttpParam()
        {

        }

        /// <summary>
        /// 使用Cookie字符串初始化
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="url"></param>
        public HttpParam(string cookie, string url)
        {
            // A blank cookie or url leaves CookieContainer null, so no cookies are attached.
            this.InitCookie(cookie, url, false);
        }

        /// <summary>
        /// 使用Cookie字符串初始化
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="url"></param>
        public HttpParam(string cookie, string url,bool isHandleCookieNoAsciiChar)
        {
            this.InitCookie(cookie, url, isHandleCookieNoAsciiChar);
        }

        public HttpParam(RequestHeader headers, string url)
        {
            this.InitParam(headers, url,false);

        }

        public HttpParam(RequestHeader headers,string url,bool isHandleCookieNoAsciiChar)
        {
            this.InitParam(headers, url, isHandleCookieNoAsciiChar);
        }
        
        public HttpParam(RequestHeader headers, string cookie, string url)
        {
            this.InitParam(headers, url, false);
            // Headers are applied first and the cookie string second. A non-blank cookie with a
            // non-blank url therefore replaces any container built from a Cookie header; otherwise
            // that container stays.
            this.InitCookie(cookie, url, false);
        }


        public HttpParam(RequestHeader headers,string cookie,  string url,bool isHandleCookieNoAsciiChar)
        {
            this.InitParam(headers, url, isHandleCookieNoAsciiChar);
            this.InitCookie(cookie, url, isHandleCookieNoAsciiChar);
        }


  


        /// <summary>
        /// Known names go to their properties, and Cookie becomes a container for the url host.
        /// Every other name is appended to Headers in its original order and set on the web request
        /// later. A later duplicate of a known name overwrites the earlier one, and a null
        /// RequestHeader or an empty list changes nothing.
        /// </summary>
        private void InitParam(RequestHeader headers, string url, bool isHandleCookieNoAsciiChar)
        {
            if (headers?.Headers == null || headers.Headers.Count == 0)
            {
                return;
            }


            foreach (var header in headers.Headers)
            {

                if (header.Key.IsEquals("Accept"))
                {
                    Accept = header.Value;
                }
                else if (header.Key.IsEquals("Accept-Language"))
                {
                    AcceptLanguage = header.Value;
                }
                else if (header.Key.IsEquals("User-Agent"))
                {
                    UserAgent = header.Value;
                }
                else if (header.Key.IsEquals("Cookie"))
                {
                    // The url matters here: cookies are bound to its host with path /, and a url
                    // that cannot be parsed gives a null container.
                    CookieContainer = CookieUtility.ToCookieContainer(header.Value, url, isHandleCookieNoAsciiChar);
                }
                else if (header.Key.IsEquals("Referer"))
                {
                    Referer = header.Value;
                }
                else
                {
                    this.Headers.Add(new KeyValuePair<string, string>(header.Key, header.Value));
                }

            }
        }

        private void InitCookie(string cookie, string url,bool isHandleCookieNoAsciiChar)
        {
            if (!string.IsNullOrWhiteSpace(cookie) && !string.IsNullOrWhiteSpace(url))
            {
                CookieContainer = CookieUtility.ToCookieContainer(cookie, url, isHandleCookieNoAsciiChar);
            }
        }

        /// <summary>
        /// 获取或设置此请求的“Referer”标头的值。
        /// 如果没有指定 使用请求的url
        /// </summary>
        public string Referer { get; set; }

        /// <summary>
        /// 按照指定字符编码转换
        /// </summary>
        public string ByteEncoding { get; set; }

        /// <summary>
        /// SetClientParam attaches this to the client only when it holds at least one cookie.
        /// </summary>
        internal System.Net.CookieContainer CookieContainer { get; set; }


        /// <summary>
        /// 此请求超时时间 单位是毫秒 null时取默认
        /// </summary>
        public int? Timeout { get; set; }


        /// <summary>
        /// 整个请求过程超时时间  不包括Timeout
        /// 单位是毫秒 null不限制
        /// </summary>
        public int? DownloadTimeout { get; set; }

        /// <summary>
        /// Invoked after the defaults are applied to a new RestClient, so settings made here win
        /// over UserAgent and CookieContainer.
        /// </summary>
        public Action<RestSharp.RestClient> Client
        {
            get; set;
        }

        /// <summary>
        /// Invoked after the body, timeout and response writer are set, so it can replace any of
        /// them, including the writer that drives Progress and the speed limit.
        /// </summary>
        public Action<RestSharp.RestRequest> Request
        {
            get; set;
        }

        /// <summary>
        /// Applied only in GetHttpRequest's web-request callback; the byte-array path does not set
        /// it.
        /// </summary>
        public System.Net.IWebProxy WebProxy { get; set; }


        /// <summary>
        ///　当前响应大小 单位为字节
        /// long 1 当前次写入字节数
        /// long 2 总字节数
        /// </summary>
        public Action<long, long> Progress
        {
            get; set;
        }

        /// <summary>
        /// 限速 单位Kb
        /// </summary>
        public int Speed { get; set; }


        /// <summary>
        /// Both run inside the response writer, just before and just after the body stream is
        /// copied into memory.
        /// </summary>
        public Action BeginRead { get; set; }
        public Action EndRead { get; set; }

        /// <summary>
        /// 去除UTF-8编码中的BOM头
        /// </summary>
        public bool RemoveUtf8Bom { get; set; }

    }

    /// <summary>
    /// 用以获取请求的响应内容 byte[] string IRestResponse
    /// </summary>
    public class HttpRequest
    {



        /// <summary>
        /// 获取请求参数
        /// </summary>
        private HttpParam Param { get; }

        /// <summary>
        /// Without a parameter object, every request uses a fresh HttpParam with default headers
        /// and no cookies.
        /// </summary>
        public HttpRequest(HttpParam param=null)
        {
            this.Param = param ?? new HttpParam();
        }

        /// <summary>
        /// 获取请求结果 Get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public RestSharp.IRestResponse GetHttpRequest(string url)
        {
            // These wrappers differ only in the RestSharp method and the body they forward; the
            // GetHttpRequest family returns the whole response and the Data family only the bytes.
            return HttpUtility.GetHttpRequest<object>(url, RestSharp.Method.GET, null, this.Param);
        }

        /// <summary>
        /// 获取请求结果 Head请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public RestSharp.IRestResponse GetHttpRequestHead(string url)
        {
            return HttpUtility.GetHttpRequest<object>(url, RestSharp.Method.HEAD, null, this.Param);
        }

        /// <summary>
        /// 获取请求结果 Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public RestSharp.IRestResponse PostHttpRequest(string url)
        {
            return HttpUtility.GetHttpRequest<object>(url, RestSharp.Method.POST, null, this.Param);
        }

        /// <summary>
        /// 获取请求结果 Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public RestSharp.IRestResponse PostHttpRequest<T>(string url, T obj) where T : class
        {

            // A string obj is sent unchanged as the request body, and any other object is
            // serialized as JSON.
            return HttpUtility.GetHttpRequest<T>(url, RestSharp.Method.POST, obj, this.Param);
        }

        /// <summary>
        /// 获取请求结果 Get
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public byte[] GetHttpRequestData(string url)
        {

            return HttpUtility.GetHttpRequestData<object>(url, RestSharp.Method.GET, null, this.Param);
        }

        /// <summary>
        /// 获取请求结果 Post
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public byte[] PostHttpRequestData(string url)
        {

            return HttpUtility.GetHttpRequestData<object>(url, RestSharp.Method.POST, null, this.Param);
        }

        public byte[] PostHttpRequestData<T>(string url, T obj) where T : class
        {

            return HttpUtility.GetHttpRequestData<T>(url, RestSharp.Method.POST, obj, this.Param);
        }
    }

    /// <summary>
    /// Cookie操作
    /// </summary>
    public class CookieUtility
    {

        /// <summary>
        /// 将非ASCII字符转UrlEncode编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string EncodeNotAsciiChar(string str)
        {

            // Builds the result char by char. ASCII chars are kept, including ; and =, so the
            // cookie layout survives, and each char above 127 is replaced by its UrlEncode form: é
            // becomes %c3%a9.
            var  data = new List<char>();
      
         
                // A character outside the basic plane is two chars; they are encoded together.
                var high = "";
                foreach (var c in str)
                {
                    if (char.IsHighSurrogate(c))
                    {
                        // Holding the high half and encoding it together with the following low
                        // half yields the UTF-8 bytes of the whole character rather than two
                        // separate halves.
                        high = c.ToString();
                        continue;
                    }
                    if (c > 127)
                    {
                        var tempStr = System.Web.HttpUtility.UrlEncode(high + c);
                        high = "";
                        data.AddRange(tempStr.ToCharArray());
                    }
                    else
                    {
                        data.Add(c);
                    }
                }
         



                str = String.Join("", data);
           
            return str;

        }

        /// <summary>  
        /// 将Cookie字符串转化为Cookie集合 
        /// </summary>  
        internal static System.Net.CookieContainer ToCookieContainer(string cookie,string url,bool isHandleCookieNoAsciiChar)
        {


            // Returns null for a blank cookie string or a url that ToUri cannot parse; otherwise
            // it returns a container, possibly empty, for uri.Host.
            if (string.IsNullOrWhiteSpace(cookie))
            {
                return null ;
            }

            //解析Host
            var uri = url.ToUri();
            if (uri == null)
            {
                return null;
            }

            if (isHandleCookieNoAsciiChar)
            {
                //处理非ASCII字符
                cookie = CookieUtility.EncodeNotAsciiChar(cookie);

            }

            var domain = uri.Host;


            var cookieItem = ParseCookie(cookie);

            // MaxCookieSize is raised to Int32.MaxValue so long values are not refused for size,
            // and PerDomainCapacity allows up to 300 cookies for the single host used here.
            System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer()
            {
                MaxCookieSize = Int32.MaxValue,
                PerDomainCapacity = 300
            };

            foreach (var item in cookieItem)
            {
                try
                {
                    // Each cookie gets path / and the request host as its domain, so it is sent
                    // for any path on that host.
                    cookieContainer.Add(new System.Net.Cookie(item.Key, item.Value, "/", domain));

                }
                catch (Exception)
                {

                    // When adding fails and the value contains a comma, it is retried once with
                    // each comma written as %2C. A cookie that still fails, or fails with no comma
                    // in it, is dropped silently.
                    if (!string.IsNullOrWhiteSpace(item.Value) && item.Value.IsContain(","))
                    {
                        var temp = item.Value.Replace(",", "%2C");

                        try
                        {
                            cookieContainer.Add(new System.Net.Cookie(item.Key, temp, "/", domain));

                        }
                        catch (Exception)
                        {

                        }
                    }
                }

            }

            return cookieContainer;

        }


        /// <summary>
        /// Splits on ;, trims each part and cuts it at its first =, so a=1; b=x=y; c yields a=1 and
        /// b=x=y, while c, having no =, is dropped. The pairs then go through ToDict with a
        /// case-insensitive key comparer.
        /// </summary>
        internal static List<KeyValuePair<string, string>> ParseCookie(string cookie)
        {

            if (string.IsNullOrWhiteSpace(cookie))
            {
                return new List<KeyValuePair<string, string>>();
            }


            var pairs = cookie.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).
                            Select(m =>
                            {
                                var tempStr = m.Trim();
                                var i = tempStr.IndexOf("=", 0, StringComparison.Ordinal);
                                if (i <= -1)
                                {
                                    return null;
                                }

                                var item = new
                                {
                                    Key = tempStr.Substring(0, i),
                                    Value = tempStr.Substring(i + 1, tempStr.Length - i - 1)
                                };

                                return item;

                            }).Where(p => p != null);



            var cookieDic = ObjectExtension.ToDict(pairs, p => p.Key, p => p.Value, false, StringComparer.OrdinalIgnoreCase);
            var data = cookieDic.Select(p => new KeyValuePair<string, string>(p.Key, p.Value)).ToList();
            return data;

        }


    }

    /// <summary>
    /// Checks header names against System.Net.HttpRequestHeader, whose entries name headers that
    /// HttpWebRequest handles itself.
    /// </summary>
    internal class HeaderUtility
    {
        private static List<string> Keys { get; set; }

        /// <summary>
        /// Builds the name list on first use and returns the cached Keys afterwards.
        /// </summary>
        private static List<string> GetKey()
        {
            if (Keys != null)
            {
                return Keys;
            }


            Keys = Enum.GetNames(typeof(System.Net.HttpRequestHeader)).ToList();
            return Keys;
        }


        private static readonly System.Text.RegularExpressions.Regex Reg = new System.Text.RegularExpressions.Regex("-");


        /// <summary>
        /// 不能添加 否则会报错
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        internal static bool IsInternalKey(string key)
        {
            // Hyphens are removed before comparing with the enum names. User-Agent becomes
            // UserAgent and matches; X-Token becomes XToken and does not.
            var tempKey = HeaderUtility.Reg.Replace(key, "");
            return HeaderUtility.GetKey().Exists(p => p.IsEquals(tempKey));
        }
    }

    /// <summary>
    /// 请求响应处理类
    /// </summary>
    internal class HttpUtility
    {

        /// <summary>
        /// One shared response with status Error and 404 is returned for a blank url or one that
        /// cannot become a Uri, so these cases raise no exception.
        /// </summary>
        private static readonly RestSharp.RestResponse ErrorResponse = new RestSharp.RestResponse() { ResponseStatus = RestSharp.ResponseStatus.Error, StatusCode = System.Net.HttpStatusCode.NotFound };

        /// <summary>
        /// 修补URL
        /// 开头为//
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal static string ReplaceUrl(string url)
        {
            if (!url.StartsWith("//"))
            {
                return url;
            }

            return "http:" + url;
        }



        /// <summary>
        /// 从http请求以此方法统一处理 获取响应结果
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url">请求url</param>
        /// <param name="method">请求方法 get或post</param>
        /// <param name="obj">参数</param>
        /// <param name="param">临时客户端，可设置Header</param>
        /// <returns></returns>
        internal static RestSharp.IRestResponse GetHttpRequest<T>(string url, RestSharp.Method method, T obj, HttpParam param) where T : class
        {

            if (string.IsNullOrWhiteSpace(url))
            {
                return HttpUtility.ErrorResponse;
            }

            Uri baseUrl;

            // An address that still cannot form a Uri after ReplaceUrl returns the shared error
            // response.
            try
            {
                 baseUrl = new Uri(HttpUtility.ReplaceUrl(url));
            }
            catch (Exception)
            {

                return HttpUtility.ErrorResponse;
            }
            

            RestSharp.RestClient client = new RestSharp.RestClient(baseUrl);


            // This callback runs when RestSharp creates the HttpWebRequest, so headers, redirect
            // and proxy are applied to each request it makes.
            client.ConfigureWebRequest((req) =>
            {

                HttpUtility.SetClientRequest(req, param, url);

                //自动重定向
                req.AllowAutoRedirect = true;

                if (param.WebProxy != null)
                {
                    req.Proxy = param.WebProxy;
                }


            });

            // Client defaults go on before param.Client runs, so that hook can override them.
            HttpUtility.SetClientParam(client, param);

            //可设置client对象
            param.Client?.Invoke(client);



            RestSharp.RestRequest request = new RestSharp.RestRequest(method);



            //添加参数
            if (obj != null)
            {
                var value=obj as string;
                if (value != null)
                {

                    // A string obj goes out unchanged as the request body; any other object is
                    // serialized with AddJsonBody.
                    request.AddParameter("undefined", value, RestSharp.ParameterType.RequestBody);
                }
                else
                {
                    request.AddJsonBody(obj);
                }

                
            }


            //超时时间
            if (param.Timeout != null)
            {
                request.Timeout = param.Timeout.Value;
            }



            //将图片下载到内存流 避免因为urlencode造成文件名错误
            request.AdvancedResponseWriter = (stream, res) =>
            {



                // Bytes is Speed in KB turned into bytes per millisecond by integer division.
                // Speed 100 gives 102400 / 1000 = 102, so each 16 KB chunk written by
                // ProgressMemoryStream sleeps 16384 / 102 = 160 ms, about 100 KB per second.
                // Progress receives each chunk size and the response ContentLength.
                using (var ms = new ProgressMemoryStream() { Progress = param.Progress, ContentLength = res.ContentLength, Bytes = param.Speed * 1024 / 1000, IsSpeedLimit = param.Speed > 0 })
                {
                    using (var rs = stream)
                    {
                        param.BeginRead?.Invoke();
                        // CopyTo pushes the body through ProgressMemoryStream.Write, where the
                        // chunking, progress reports and sleeps happen.
                        rs.CopyTo(ms);
                     
                        param.EndRead?.Invoke();
                    }

                    // The whole body is copied out of memory into RawBytes, which the BOM and
                    // encoding steps below read.
                    res.RawBytes = ms.ToArray();

                }

            };



            //可设置request对象
            param.Request?.Invoke(request);




            RestSharp.IRestResponse response;

            // Without DownloadTimeout, the call blocks for as long as Timeout and the server
            // allow.
            if (param.DownloadTimeout == null)
            {
                response = client.Execute(request);
            }
            else
            {
                // The token source lets a download still running past DownloadTimeout be
                // cancelled.
                var cts=new System.Threading.CancellationTokenSource();

                //如果request.Timeout超时 则返回null RestResponse z中的ResponseStatus为TimedOut 跟这个DownloadTimeout不一样
                var resTask=client.ExecuteAsync(request,cts.Token).SetTimeout(param.DownloadTimeout.Value, out bool isTimeout);
                // On timeout a synthetic response is returned: ResponseStatus TimedOut, status
                // 504, no content and zero length.
                if (isTimeout)
                {
                    cts.Cancel();
                    response = new RestSharp.RestResponse()
                    {
                        ErrorMessage = "Timeout",//快速判断是否超时
                        ResponseStatus = RestSharp.ResponseStatus.TimedOut,
                        RawBytes = null,
                        StatusCode = System.Net.HttpStatusCode.GatewayTimeout,
                        Content = null,
                        ContentLength = 0,
                    };
                }
                else
                {
                    //内部自动获取结果 可能会造成死循环
                    response = resTask.Result;
                }
            }
         



            // Null responses and responses with no body bytes are returned before any
            // post-processing.
            if (response == null)
            {
                return null;
            }

            if (response.RawBytes == null)
            {
                return response;
            }

       
            // When a BOM was actually removed, the shorter array replaces RawBytes, Content is
            // decoded as UTF-8 and the method returns at once, so ByteEncoding is ignored for that
            // response.
            if (param.RemoveUtf8Bom)
            {
                if (response.RawBytes.Length > 0)
                {
                    var temp = response.RawBytes.RemoveUtf8Bom();
                    if (temp.Length < response.RawBytes.Length)
                    {
                        response.RawBytes = temp;
                        response.ContentLength = temp.Length;
                        response.Content = Encoding.UTF8.GetString(temp);
                        response.ContentEncoding = "utf-8";
                        return response;
                    }
                }

            }

            // Without ByteEncoding, the response keeps the content RestSharp produced.
            if (string.IsNullOrWhiteSpace(param.ByteEncoding))
            {
                return response;
            }

            response.ContentEncoding = param.ByteEncoding;
            // ByteEncoding is an encoding name for Encoding.GetEncoding, such as gb2312; it
            // overrides the charset the server sent, and an empty body gives an empty string.
            response.Content = response.RawBytes == null || response.RawBytes.Length == 0 ? string.Empty : Encoding.GetEncoding(param.ByteEncoding).GetString(response.RawBytes);

            return response;
        }

        /// <summary>
        /// UserAgent is copied only when non-blank, and the cookie container only when it holds at
        /// least one cookie, so an empty container never replaces the client's own.
        /// </summary>
        private static void SetClientParam(RestSharp.RestClient client, HttpParam param)
        {

            if (!string.IsNullOrWhiteSpace(param.UserAgent))
            {
                client.UserAgent = param.UserAgent;
            }

            if (param.CookieContainer != null && param.CookieContainer.Count > 0)
            {
                client.CookieContainer = param.CookieContainer;
            }
        }

        /// <summary>
        /// 从http请求以此方法统一处理 获取响应byte[]
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="method"></param>
        /// <param name="obj"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        internal static byte[] GetHttpRequestData<T>(string url, RestSharp.Method method, T obj, HttpParam param) where T : class
        {

            // Shares the setup of GetHttpRequest but returns bytes only. A blank url gives null,
            // and its web-request callback sets neither redirect nor proxy.
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }

            RestSharp.RestClient client = new RestSharp.RestClient(HttpUtility.ReplaceUrl(url));

            client.ConfigureWebRequest((req) =>
            {

                HttpUtility.SetClientRequest(req, param, url);

            });


            HttpUtility.SetClientParam(client, param);

            //可设置client对象
            param.Client?.Invoke(client);

            RestSharp.RestRequest request = new RestSharp.RestRequest(method);

            //添加参数
            if (obj != null)
            {
                var value = obj as string;
                if (value != null)
                {

                    request.AddParameter("undefined", value, RestSharp.ParameterType.RequestBody);
                }
                else
                {
                    request.AddJsonBody(obj);
                }

           

            }

            //超时时间
            if (param.Timeout != null)
            {
                request.Timeout = param.Timeout.Value;
            }


            //将图片下载到内存流 避免因为urlencode造成文件名错误
            request.AdvancedResponseWriter = (stream, res) =>
            {



                using (var ms = new ProgressMemoryStream() { Progress = param.Progress, ContentLength = res.ContentLength, Bytes = param.Speed * 1024 / 1000, IsSpeedLimit = param.Speed > 0 })
                {
                    using (var rs = stream)
                    {
                        param.BeginRead?.Invoke();
                        rs.CopyTo(ms);

                        param.EndRead?.Invoke();
                    }

                    res.RawBytes = ms.ToArray();

                }

            };



            //可设置request对象
            param.Request?.Invoke(request);


            if (param.DownloadTimeout == null)
            {
                // DownloadData returns the body bytes; when RemoveUtf8Bom is set they pass through
                // RemoveUtf8Bom.
                var data = client.DownloadData(request);
                if (param.RemoveUtf8Bom)
                {
                    return data.RemoveUtf8Bom();
                }
             
                return data;
            }
         
            
                    var cts = new System.Threading.CancellationTokenSource();

                    //如果超时仍为请求成功 下载完成 
                  var resTask = client.ExecuteAsync(request, cts.Token).SetTimeout(param.DownloadTimeout.Value, out bool isTimeout);
                    // A call that finishes in time yields its RawBytes; a call still running at
                    // DownloadTimeout is cancelled and gives null.
                    if (isTimeout == false)
                    {
                        //返回byte[]
                        var data = resTask?.Result?.RawBytes;
                    if (param.RemoveUtf8Bom)
                    {
                        return data.RemoveUtf8Bom();
                    }
                   
                    return data;
                    }
                    else
                    {
                        cts.Cancel();
                        return null;
                    }
           
        }

        /// <summary>
        /// Applies the per-request settings to the HttpWebRequest; it runs inside the
        /// ConfigureWebRequest callback each time a request is created.
        /// </summary>
        private static void SetClientRequest(System.Net.HttpWebRequest req, HttpParam param, string url)
        {

            //设置可设置的头部
            if (param.Headers != null && param.Headers.Count > 0)
            {


                foreach (var k in param.Headers)
                {
                    try
                    {
                        // Headers.Set replaces any earlier value with the same name. A header
                        // HttpWebRequest refuses to take this way, such as Host, throws and is
                        // skipped, so one refused entry does not stop the rest.
                        req.Headers.Set(k.Key, k.Value);
                    }
                    catch (Exception) { }
                }
            }


            // Accept is assigned after the custom headers, so the property value wins over any
            // Accept entry in Headers.
            req.Accept = param.Accept;
            // A blank Referer falls back to the request url, and text that is not an absolute
            // address is escaped with EscapeUriString.
            var referer = (string.IsNullOrWhiteSpace(param.Referer) ? url : param.Referer);
            // A valid address keeps its existing %-escapes.
            req.Referer = System.Uri.TryCreate(referer, UriKind.Absolute, out var refererUri) ? refererUri.AbsoluteUri : System.Uri.EscapeUriString(referer??"");

            if (!string.IsNullOrWhiteSpace(param.AcceptLanguage))
            {
                req.Headers.Set("Accept-Language", param.AcceptLanguage);
            }


            //使用SSL 验证证书
            if (url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {

                // The callback accepts a server certificate only when no SSL policy errors were
                // reported.
                req.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(
                         (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None
                             );


                // A client certificate is attached only when CerPath names an existing file;
                // otherwise the request is sent without one.
                if (!string.IsNullOrWhiteSpace(param.CerPath))
                {
                    if (System.IO.File.Exists(param.CerPath))
                    {
                        req.ClientCertificates = new System.Security.Cryptography.X509Certificates.X509CertificateCollection() {
                        new System.Security.Cryptography.X509Certificates.X509Certificate(param.CerPath)
                    };
                    }
                }
            }
        }
    }


}
