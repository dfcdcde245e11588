/*
 * Signs objects into HS256 JSON Web Tokens and reads them back using the single secret passed at
 * construction, so a token decodes only through a JwtHelper built with the same secret.
 */
using JWT;
using JWT.Algorithms;
using JWT.Serializers;

namespace Tool.Common
{
    internal class JwtHelper
    {
        private string Secret { get; }

        internal JwtHelper(string secret)
        {
            Secret = secret;
        }

        internal string EncodeToken(object o)
        {
            IJwtAlgorithm alg = new HMACSHA256Algorithm();

            IJsonSerializer ser = new JsonNetSerializer();

            IBase64UrlEncoder enc = new JwtBase64UrlEncoder();

            var encoder = new JwtEncoder(alg, ser, enc);

            // The payload is serialized with Json.NET, base64url-encoded and signed with Secret
            // using HMAC-SHA256.
            string token = encoder.Encode(o, Secret);

            return token;
        }

        internal T DecodeToken<T>(string token)
        {
            try
            {
                var ser = new JsonNetSerializer();

                IDateTimeProvider dtProvider = new JWT.UtcDateTimeProvider();
                IJwtValidator validator = new JwtValidator(ser, dtProvider);

                IBase64UrlEncoder enc = new JwtBase64UrlEncoder();

                var decoder = new JwtDecoder(ser, validator, enc, new HMACSHA256Algorithm());

                // Passing true makes the decoder verify the signature and, through the validator
                // and UTC clock, time claims such as exp; expired or wrongly signed tokens give
                // default(T), while other failures such as malformed input still throw.
                return decoder.DecodeToObject<T>(token, Secret, true);
            }
            catch (JWT.Exceptions.TokenExpiredException)
            {
                return default;
            }
            catch (JWT.Exceptions.SignatureVerificationException)
            {
                return default;
            }
        }
    }
}
