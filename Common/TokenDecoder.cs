/*
 * Reads HMAC SHA-256 signed tokens. An instance wraps a JwtReader built from the given serializer
 * and encoder. The static DecodeToken, used by LicenseChecker, builds its own decoder that checks
 * expiry against UTC time.
 */
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;

namespace Tool.Common
{
    internal class TokenDecoder
    {
        private JwtReader Reader { get; }

        /// <summary>
        /// 实例用法与 JwtReader 相同：解码失败时 GetModel 返回 default(T)。
        /// </summary>
        internal TokenDecoder(IJsonSerializer serializer, IBase64UrlEncoder base64UrlEncoder)
        {
            Reader = new JwtReader(serializer, base64UrlEncoder);
        }

        internal T GetModel<T>(string token, string key) => Reader.GetModel<T>(token, key);

        public static T DecodeToken<T>(string token, string key)
        {
            try
            {
                IJsonSerializer serializer = new JsonNetSerializer();
                IDateTimeProvider provider = new UtcDateTimeProvider();
                IJwtValidator validator = new JwtValidator(serializer, provider);
                IBase64UrlEncoder base64 = new JwtBase64UrlEncoder();
                IJwtDecoder decoder = new JwtDecoder(serializer, validator, base64, new HMACSHA256Algorithm());
                // With verify true, expired tokens and bad signatures return default(T) through
                // the catches below; other decoder exceptions propagate.
                var entity = decoder.DecodeToObject<T>(token, key, true);
                return entity;
            }
            catch (TokenExpiredException) { return default(T); }
            catch (SignatureVerificationException) { return default(T); }
        }
    }
}
