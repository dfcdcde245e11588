/*
 * Signs and reads JSON Web Tokens with HMAC SHA-256 through the JWT library. GetToken serialises
 * an object and signs it with the key. It returns null for a null model or any exception. GetModel
 * verifies the token and turns its payload back into a T. For a blank token, an expired token or a
 * bad signature it returns default(T). Any other exception propagates to the caller.
 */
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;
using System;
using System.Web;

namespace Tool.Common
{
    internal class JwtTokenHelper
    {
        /// <summary>
        /// 使用jwt生成令牌
        /// </summary>
        /// <param name="model">为类</param>
        internal static string GetToken(object model, string key)
        {
            try
            {
                if (model == null) return null;
                var algorithm = new HMACSHA256Algorithm();
                IJsonSerializer serializer = new JsonNetSerializer();
                IBase64UrlEncoder base64 = new JwtBase64UrlEncoder();
                // The key string is the HMAC secret; the same key must be passed to GetModel to
                // read the token back.
                var token = JwtEncoderExtensions.Encode(new JwtEncoder(algorithm, serializer, base64), model, key);
                return token;
            }
            catch (Exception e) { return null; }
        }

        internal static T GetModel<T>(string token, string key)
        {
            if (string.IsNullOrWhiteSpace(token)) return default(T);
            try
            {
                IJsonSerializer serializer = new JsonNetSerializer();
                IDateTimeProvider provider = new UtcDateTimeProvider();
                IJwtValidator validator = new JwtValidator(serializer, provider);
                IBase64UrlEncoder base64 = new JwtBase64UrlEncoder();
                IJwtDecoder decoder = new JwtDecoder(serializer, validator, base64, new HMACSHA256Algorithm());
                // Passing true makes the decoder verify the signature and check expiry against UTC
                // time; failures raise the exceptions caught below.
                var entity = decoder.DecodeToObject<T>(token, key, true);
                return entity;
            }
            catch (TokenExpiredException) { return default(T); }
            catch (SignatureVerificationException) { return default(T); }
        }
    }
}
