/*
 * Translates a piece of text through a web API signed with an app id and secret key, and hands
 * back the original text whenever translation fails. Translate is the entry point: it checks a
 * static first-call verdict, then calls RequestTranslation, which builds and posts the signed
 * request, retries error code 52001 by recursion and turns each failure into a message through
 * Fail. The verdict in Checked and Msg is static and shared by every instance, so a failed first
 * attempt short-circuits all later calls for the life of the process.
 */
using DwrUtility;
using RestSharp;
using System;
using Tool.Common;
using Tool.Models;

namespace Tool.Service
{
    /// <summary>
    /// 翻译
    /// </summary>
    internal class CachedTranslator
    {
        //调用翻译api用的唯一标识
        private string AppId { get; }

        //调用翻译api用的密钥
        private string SecretKey { get; }

        internal CachedTranslator(string appId, string secretKey)
        {
            AppId = appId;
            SecretKey = secretKey;
        }

        /// <summary>
        /// 只获取一次
        /// </summary>
        private static bool? Checked { get; set; }

        /// <summary>
        /// 只获取一次
        /// </summary>
        private static string Msg { get; set; }

        /// <summary>
        /// 百度翻译
        /// </summary>
        internal bool Translate(string text, out string msg, out string result, TranslateRequest v)
        {
            // Checked stays null until a request completes without an exception. Once it is false,
            // every later call returns the stored Msg and the untranslated text without sending a
            // request. A true value falls through, so each later call makes its own request.
            if (Checked != null)
            {
                if (Checked == false)
                {
                    msg = Msg;
                    result = text;
                    return false;
                }
            }

            try
            {
                var isOk = RequestTranslation(text, v.A, v.B, 1, out result, out msg);
                // Only the first completed outcome is recorded. Later failures are returned to the
                // caller but never change Checked, so after a first success no later failure can
                // block calls.
                if (Checked == null)
                {
                    if (!isOk)
                    {
                        Msg = msg;
                    }
                    Checked = isOk;
                }
                return isOk;
            }
            catch (Exception e)
            {
                // An exception here leaves Checked null, so the next call tries again as if it
                // were the first.
                result = text;
                return Fail("请求报错", out msg, e);
            }
        }

        /// <summary>
        /// 百度翻译
        /// </summary>
        private bool RequestTranslation(string text, string from, string to, int next, out string result, out string msg)
        {
            // The sign is the lowercase MD5 hex of AppId, text, salt and SecretKey joined in that
            // order. The salt is the current tick count, so each recursive retry sends a fresh
            // salt and signature.
            var salt = DateTime.Now.Ticks.ToString();
            var signMd5 = (AppId + text + salt + SecretKey).ToMd5().ToLower();

            var client = new RestClient
            {
                UserAgent = null
            };
            client.ConfigureWebRequest(req =>
            {
                req.Accept = "text/html;charset=UTF-8";
            });
            var request = new RestRequest(TranslateApi.Url, Method.POST);
            request.AddParameter(TranslateApi.QueryParam, text);
            request.AddParameter(TranslateApi.FromParam, from);
            request.AddParameter(TranslateApi.ToParam, to);
            request.AddParameter(TranslateApi.AppIdParam, AppId);
            request.AddParameter(TranslateApi.SaltParam, salt);
            request.AddParameter(TranslateApi.SignParam, signMd5);

            var res = client.Execute(request);
            if (!res.IsSuccessful || res.Content.IsWhiteSpace())
            {
                result = text;
                return Fail("请求错误", out msg);
            }

            try
            {
                var modelRoot = res.Content.ToDeserialize<TranslateResponse>();
                if (modelRoot == null)
                {
                    result = text;
                    return Fail("对象为空", out msg);
                }

                //错误码为52001时，重试3次
                if (modelRoot.error_code == 52001)
                {
                    next++;
                    if (next < 5)
                    {
                        return RequestTranslation(text, from, to, next, out result, out msg);
                    }
                }

                // Any code other than 52000 fails here. This includes a 52001 still returned on
                // the attempt where next reaches 5, and its message carries both the code and
                // error_msg.
                if (modelRoot.error_code != 52000)
                {
                    result = text;
                    return Fail($"错误码{modelRoot.error_code}，{modelRoot.error_msg}", out msg);
                }

                if (modelRoot.trans_result == null || modelRoot.trans_result.Count == 0)
                {
                    result = text;
                    return Fail("没有值", out msg);
                }
                msg = null;
                // Only the first entry of trans_result is used; any further entries are ignored.
                result = modelRoot.trans_result[0].dst;
                return true;
            }
            catch (Exception e)
            {
                result = text;
                return Fail("报错了", out msg, e);
            }
        }

        private static bool Fail(string reason, out string msg, Exception ex = null)
        {
            // Every failure is logged with TranslateApi.FailurePrefix before the reason and returns false, so
            // callers can return Fail(...) directly.
            msg = TranslateApi.FailurePrefix + reason;
            Logger.Log(msg, ex);
            return false;
        }
    }
}
